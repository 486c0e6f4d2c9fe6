#define CODE_ANALYSIS
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.Licensing;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Licensing;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;

    public partial class ServerService : DefaultServiceBehavior, IServerService
    {
        /// <summary>
        /// Update next work allocation rule to run
        /// </summary>
        /// <param name="sessionId">Current Session ID</param>
        /// <param name="workAllocationRule">Work allocation rule</param>
        /// <param name="overwrite">set overwrite</param>
        public void UpdateWorkAllocationRule(
            string sessionId,
            WorkAllocationRuleEntity workAllocationRule,
            bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workAllocationRule", workAllocationRule);

                var user = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);

                // Store current user in last modified
                workAllocationRule.LastModifiedResourceId = user.Id;

                ServerWriter writer = new ServerWriter();
                writer.UpdateWorkAllocationRule(workAllocationRule, overwrite, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete work allocation rule
        /// </summary>
        /// <param name="sessionId">Current Session ID</param>
        /// <param name="workAllocationRuleIdentity">Work allocation rule</param>
        public void DeleteWorkAllocationRule(string sessionId, WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workAllocationRuleIdentity", workAllocationRuleIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("workAllocationRuleIdentity Id", workAllocationRuleIdentity.Id);

                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);

                ServerWriter writer = new ServerWriter();
                writer.DeleteWorkAllocationRule(workAllocationRuleIdentity.Id);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #region Environment Settings Methods

        /// <summary>
        /// Delete a list item from a site entity list
        /// </summary>
        /// <param name="sessionId">The current session Id</param>
        /// <param name="instanceId">The ID of a Site entity instance that contains the list</param>
        /// <param name="entityListIdentity">The entity list name</param>
        /// <param name="entityListItemAttributes">The attributes to match in the list</param>
        /// <param name="dataFormat">Format of the returned data (Unknown, Binary or XML)</param>
        public void DeleteEntityListItem(string sessionId, string instanceId, EntityListIdentity entityListIdentity, EntityListItemAttributeCollection entityListItemAttributes, DataFormat dataFormat)
        {
            //// Validate arguments
            ArgumentValidator.ValidateForNotNull("entityListItemAttributes", entityListItemAttributes);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("instanceId", instanceId);
            ArgumentValidator.ValidateForNotNull("entityListIdentity", entityListIdentity);

            try
            {
                //// Validate session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                if (string.IsNullOrEmpty(entityListIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EntityCollectionNameMissing, null, entityListIdentity.Name, "site");
                }

                ServerReader serverReader = new ServerReader();
                SPPEntityInstanceIdentity entityInstanceIdentity = new SPPEntityInstanceIdentity();
                entityInstanceIdentity.Id = serverReader.GetInstanceId(instanceId);

                //// Get the site data from the instance
                SPPEntityInstance entityInstance = serverReader.GetEntityInstance(entityInstanceIdentity, DataFormat.Unknown);
                bool fieldExists = false;

                if (entityInstance != null)
                {
                    foreach (ProcessDataFieldEntity field in entityInstance.Entity.DataFieldsEntity.Fields)
                    {
                        //// Find the field with the field.Field.Name here
                        if (field.Field.Name == entityListIdentity.Name)
                        {
                            if (field.Field.Type != ProcessDataType.EntityList)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.EntityCollectionInvalid, null, entityListIdentity.Name, "site", field.Field.Name);
                            }

                            fieldExists = true;
                            object[][] list = (object[][])field.Field.Value;

                            object[][] updatedList = new object[this.NumberOfRequiredItems(field.List.ToArray(), entityListItemAttributes.ToArray(), list)][];
                            int j = 0;

                            for (int i = 0; i < list.GetLength(0); i++)
                            {
                                object[] listItem = list[i];

                                if (!this.DeleteListItem(listItem, field.List.ToArray(), entityListItemAttributes.ToArray()))
                                {
                                    updatedList[j] = list[i];
                                    j++;
                                }
                            }

                            field.Field.Value = updatedList;
                            this.UpdateEntityInstance(sessionId, entityInstance, true, dataFormat);
                            break;
                        }
                    }
                }

                if (!fieldExists)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EntityCollectionInvalid, null, entityListIdentity.Name, "site", entityListIdentity.Name);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        // System Tenant Services Methods

        /// <summary>
        /// Get pending upgrade configuration
        /// </summary>
        /// <param name="sessionId">current session Id</param>
        /// <param name="currentClientProductVersion">current product version</param>
        /// <param name="clientProductType">client product type</param>
        /// <returns>The pending upgrade configuration</returns>
        public PendingUpgradeConfiguration GetPendingUpgradeConfiguration(string sessionId, string currentClientProductVersion, short clientProductType)
        {
            PendingUpgradeConfiguration upgradeConfiguration = null;
            try
            {
                //// Validate Session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                using (CoreServiceChannelFactory<ITenantService> coreTenantSvcFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                {
                    upgradeConfiguration = coreTenantSvcFactory.CreateChannel().GetPendingUpgradeConfiguration(GlobalSettings.TenantsSystemSessionId, currentClientProductVersion, clientProductType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return upgradeConfiguration;
        }

        /// <summary>
        /// Check if the provided product version is compatible with master database version
        /// </summary>
        /// <param name="sessionId">The current session Id</param>
        /// <param name="currentClientProductVersion">The current product version</param>
        /// <param name="clientProductType">The client product type</param>
        /// <returns>A boolean to indicate if the product version is compatible</returns>
        public bool IsProductVersionCompatible(string sessionId, string currentClientProductVersion, short clientProductType)
        {
            bool isCompatible = true;
            try
            {
                //// Validate Session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                using (CoreServiceChannelFactory<ITenantService> coreTenantSvcFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                {
                    isCompatible = coreTenantSvcFactory.CreateChannel().IsProductVersionCompatible(GlobalSettings.TenantsSystemSessionId, currentClientProductVersion, clientProductType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return isCompatible;
        }

        #region Language

        /// <summary>
        /// Get the server languages. Done as a method as it can be improved to take culture as an arg to see if lang is installed for this culture
        /// </summary>
        /// <param name="sessionId">The current session id</param>
        /// <returns>The languages installed on the server</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public LanguageCollection GetServerLanguages(string sessionId)
        {
            LanguageCollection installedServerLanguages = new LanguageCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Read);

                installedServerLanguages = new ServerReader().GetServerLanguages();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return installedServerLanguages;
        }
        #endregion

        #region WorkerThreads
        /// <summary>
        /// Take Worker Tasks
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="filter">worker task filter</param>
        /// <returns>Worker tasks</returns>
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1115:ParameterMustFollowComma", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1117:ParametersMustBeOnSameLineOrSeparateLines", Justification = "Needed here")]
        public WorkerTaskCollection TakeWorkerTasks(string sessionId, WorkerTaskFilter filter)
        {
            WorkerTaskCollection workerTasks = null;

            try
            {
                // Validate Session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                // Check if filter is from integration server. If it is then it will be sent to Tenant System
                if (filter.FromIntegrationServer && filter.IsIntegrationServerTargetMultitenanted)
                {
                    using (CoreServiceChannelFactory<ITenantService> coreTenantSvcFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                    {
                        ITenantService tenantSvc = coreTenantSvcFactory.CreateChannel();
                        workerTasks = tenantSvc.TakeWorkerTasks(GlobalSettings.TenantsSystemSessionId, filter);
                    }
                }
                else
                {
                    // Check if the tenant is online only for deployment tasks.
                    if (ApplicationSettings.IsMultitenantDeployment &&
                        (!ConfigSettings.IsAzure()) &&
                        filter.TaskType != null && filter.TaskType.Contains(WorkerTaskType.DeployEnvironment))
                    {
                        TenantIdentity tenantIdentity = new TenantIdentity();
                        tenantIdentity.Code = ApplicationSettings.TenantCode;
                        Logger.LogMessage("Before Taking Worker Tasks - Is Tenant Online: " + tenantIdentity.Code, LogCategory.Information);
                        Logger.LogMessage("Taking Worker Tasks - Is Tenant Online is false: " + tenantIdentity.Code, LogCategory.Information);

                        using (CoreServiceChannelFactory<ITenantService> coreTenantSvcFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                        {
                            if (!coreTenantSvcFactory.CreateChannel().IsTenantOnline(GlobalSettings.TenantsSystemSessionId, tenantIdentity, false))
                            {
                                return null;
                            }
                        }

                        Logger.LogMessage("After Taking Worker Tasks - Is Tenant Online: " + tenantIdentity.Code, LogCategory.Information);
                    }

                    int retryCount = ApplicationSettings.DatabaseRetryCount;
                    if (ConfigSettings.IsAzure())
                    {
                        retryCount = retryCount + retryCount;
                    }

                    RetryHandler.ExecuteAction(() =>
                    {
                        ServerWriter serverWriter = new ServerWriter();
                        workerTasks = serverWriter.TakeWorkerTasks(filter);
                    }, RetryType.ExceptionAndComparer, (short)retryCount);
                    WorkerTask.LogWorkerTasks(workerTasks, string.Empty);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return workerTasks;
        }

        /// <summary>
        /// Update batch session timeout
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="batchId">batch Id of the batch instance</param>
        /// <param name="dueDateTime">batch instance due date</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1115:ParameterMustFollowComma", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1117:ParametersMustBeOnSameLineOrSeparateLines", Justification = "Needed here")]
        public void UpdateBatchSessionTimeout(string sessionId, string batchId, DateTime dueDateTime)
        {
            try
            {
                // Validate arguments
                ArgumentValidator.ValidateStringForNotNullOrEmpty("batchId", batchId);

                // Validate Session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ServerWriter serverWriter = new ServerWriter();
                        serverWriter.UpdateBatchSessionTimeout(batchId, dueDateTime);
                    },
                    RetryType.ExceptionAndComparer,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Complete the worker task by deleting it from Worker Queue.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workerTaskToComplete">completed worker task</param>
        /// <param name="newWorkerTask">new worker task which is retryable</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1115:ParameterMustFollowComma", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1117:ParametersMustBeOnSameLineOrSeparateLines", Justification = "Needed here")]
        public void CompleteWorkerTask(string sessionId, WorkerTaskIdentity workerTaskToComplete, WorkerTask newWorkerTask)
        {
            try
            {
                // Get worker task based on Identity
                WorkerTask workerTask = new WorkerTask { Identity = workerTaskToComplete };

                this.InternalCompleteWorkerTask(sessionId, workerTask, newWorkerTask, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Complete the worker task by deleting it from Worker Queue which is stored in a history table. Worker Tasks for Tenant system must not be sent with history.
        /// </summary>
        /// <param name="sessionId">Current session Id</param>
        /// <param name="workerTaskToComplete">completed worker task</param>
        /// <param name="newWorkerTask">new worker task which is retryable</param>
        public void CompleteWorkerTaskWithHistory(string sessionId, WorkerTask workerTaskToComplete, WorkerTask newWorkerTask)
        {
            try
            {
                // Validate parameters
                ArgumentValidator.ValidateForNotNull("workerTaskToComplete", workerTaskToComplete);

                if (newWorkerTask != null && newWorkerTask.FromIntegrationServer)
                {
                    SessionValidator.Validate(ref sessionId);

                    // If task is from IS then it will have environment name of environment it was originally from so need to update to environment name of completed worker task
                    // Assumption is all environments connect to same integration server
                    newWorkerTask.EnvironmentName = workerTaskToComplete.EnvironmentName;
                    using (CoreServiceChannelFactory<ITenantService> coreTenantSvcFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                    {
                        coreTenantSvcFactory.CreateChannel().CompleteWorkerTask(GlobalSettings.TenantsSystemSessionId, workerTaskToComplete.Identity, newWorkerTask);
                    }

                    // Don't complete worker task from Tenant System.
                    return;
                }

                // Internal complete worker task method
                this.InternalCompleteWorkerTask(sessionId, workerTaskToComplete, newWorkerTask, true);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Add worker task
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workerTask">worker task</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1115:ParameterMustFollowComma", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1117:ParametersMustBeOnSameLineOrSeparateLines", Justification = "Needed here")]
        public void AddWorkerTask(string sessionId, WorkerTask workerTask)
        {
            try
            {
                // Validate arguments
                ArgumentValidator.ValidateForNotNull("workerTask", workerTask);

                // Validate Session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ServerWriter writer = new ServerWriter();
                        writer.AddWorkerTask(workerTask, false, false);
                    },
                    RetryType.ExceptionAndComparer,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reset Timed Out Worker Tasks
        /// </summary>
        /// <param name="sessionId">session Id</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1115:ParameterMustFollowComma", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "Needed here")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1117:ParametersMustBeOnSameLineOrSeparateLines", Justification = "Needed here")]
        public void ResetTimedOutWorkerTasks(string sessionId)
        {
            try
            {
                //// Validate Session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ServerWriter serverWriter = new ServerWriter();
                        serverWriter.ResetTimedOutWorkerTasks();
                    },
                    RetryType.ExceptionAndComparer,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update machine heartbeat status in coresystem
        /// </summary>
        /// <param name="sessionId">The current session id</param>
        public void MachineHeartbeat(string sessionId)
        {
            try
            {
                // Validate Session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                // Update the status of the Machine Heartbeat
                RetryHandler.ExecuteAction(
                    () =>
                    {
                        ServerWriter serverWriter = new ServerWriter();
                        serverWriter.UpdateMachineStatus();
                    },
                    RetryType.ExceptionAndComparer,
                    ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion WorkerThreads

        #region JobScheduler
        /// <summary>
        /// Get all the schedule entries in a job schedule collection with status Active
        /// </summary>
        /// <param name="sessionId">The current session id</param>
        /// <returns>job schedule collection</returns>
        public JobScheduleCollection GetAllScheduleEntries(string sessionId)
        {
            JobScheduleCollection jobScheduleCollection = new JobScheduleCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                ServerReader serverReader = new ServerReader();
                jobScheduleCollection = serverReader.GetAllScheduleEntries();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobScheduleCollection;
        }

        /// <summary>
        /// Get Job Schedules
        /// </summary>
        /// <param name="sessionId">current session Id</param>
        /// <param name="jobScheduleFilter">job schedule filter</param>
        /// <returns>job schedule summary collection</returns>
        public JobScheduleSummaryCollection GetJobSchedules(string sessionId, JobScheduleFilter jobScheduleFilter)
        {
            JobScheduleSummaryCollection jobScheduleSummaryCollection = new JobScheduleSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("jobScheduleFilter", jobScheduleFilter);

                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Read);

                CategoryAccessor categoryAccessor = new CategoryAccessor();
                categoryAccessor.CheckCategoryAccess(jobScheduleFilter.Category, resourceIdentity);

                ServerReader serverReader = new ServerReader();
                jobScheduleSummaryCollection = serverReader.GetJobSchedules(jobScheduleFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobScheduleSummaryCollection;
        }

        /// <summary>
        /// Get job schedule identity - Name, Status, Category and Description
        /// </summary>
        /// <param name="sessionId">The current session id</param>
        /// <param name="jobScheduleIdentity">The Current job scheduler identity</param>
        /// <returns> the Identity for the Job Schedule</returns>
        public JobScheduleIdentity GetJobScheduleIdentity(string sessionId, JobScheduleIdentity jobScheduleIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobScheduleIdentity", jobScheduleIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                ServerReader serverReader = new ServerReader();
                serverReader.GetJobScheduleIdentity(jobScheduleIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobScheduleIdentity;
        }

        /// <summary>
        /// Get schedule identity - Id, Name, Status, Category and Description
        /// </summary>
        /// <param name="sessionId">Current session id</param>
        /// <param name="scheduleIdentity">Current scheduler identity</param>
        /// <returns> the Identity for the Job Schedule</returns>
        public ScheduleIdentity GetScheduleIdentity(string sessionId, ScheduleIdentity scheduleIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("scheduleIdentity", scheduleIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                // Don't need to call auto populate here as user has defined a schedule Id
                scheduleIdentity.AutomaticallyPopulate = false;
                ServerReader serverReader = new ServerReader();
                JobScheduleIdentity jobScheduleIdentity = new JobScheduleIdentity();
                jobScheduleIdentity.PopulateJobScheduleIdentityFromScheduleIdentity(scheduleIdentity);

                // Get the Job Schedule Identity
                jobScheduleIdentity = serverReader.GetJobScheduleIdentity(jobScheduleIdentity);
                scheduleIdentity.PopulateScheduleIdentityFromJobScheduleIdentity(jobScheduleIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return scheduleIdentity;
        }

        /// <summary>
        /// Get max schedule Id in the Job Scheduler
        /// </summary>
        /// <param name="sessionId">Current session Id</param>
        /// <returns>maximum schedule id</returns>
        public int GetMaxScheduleId(string sessionId)
        {
            int scheduleId = 0;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                ServerReader serverReader = new ServerReader();
                scheduleId = serverReader.GetMaxScheduleId();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return scheduleId;
        }

        /// <summary>
        /// Increment the numberOfOccurSoFar and nextDueDate by 1
        /// </summary>
        /// <param name="sessionId">Current session id</param>
        /// <param name="jobSchedule">Current job schedule</param>
        public void IncrementNumberOfOccursSoFarAndNextDueDate(string sessionId, JobSchedule jobSchedule)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                ServerWriter serverWriter = new ServerWriter();
                serverWriter.IncrementNumberOfOccursSoFarAndNextDueDate(jobSchedule);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Check if the schedule is already running, if it is then this is a duplicate schedule
        /// </summary>
        /// <param name="sessionId">Current session id</param>
        /// <param name="scheduleIdentity">Current schedule identity</param>
        /// <returns>true if duplicate schedule</returns>
        public bool IsDeploymentScheduleAlreadyRunning(string sessionId, JobScheduleIdentity scheduleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                ServerReader serverReader = new ServerReader();
                return serverReader.IsDeploymentScheduleAlreadyRunning(scheduleIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Update next due date
        /// </summary>
        /// <param name="sessionId">The current session id</param>
        /// <param name="jobSchedule">The current job schedule</param>
        public void UpdateNextDueDate(string sessionId, JobSchedule jobSchedule)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                ServerWriter serverWriter = new ServerWriter();
                serverWriter.UpdateNextDueDate(jobSchedule);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion JobScheduler

        #region License
        /// <summary>
        /// Get product license settings
        /// </summary>
        /// <param name="sessionId">The current session id</param>
        /// <param name="licenseKey">The license key</param>
        /// <param name="options">The options to use when validating the license</param>
        /// <returns>The product license settings</returns>
        public ProductLicenseSettings GetProductLicenseSettings(string sessionId, string licenseKey, LicenseValidationOptions options)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Read);

                return new ProductLicenseHelper().GetLicenseSettings(licenseKey, options);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get the product license for the current server
        /// </summary>
        /// <param name="sessionId">The current session Id</param>
        /// <returns>The current production license settings</returns>
        public ProductLicenseSettings GetProductLicense(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Read);

                return new ProductLicenseHelper().GetProductLicense();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get the product license for the current server
        /// </summary>
        /// <returns>The current production license settings</returns>
        public ProductLicenseSettings GetProductLicense2()
        {
            try
            {
                return new ProductLicenseHelper().GetProductLicense();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the a list of product licenses for the current server
        /// </summary>
        /// <param name="sessionId">The current session Id</param>
        /// <param name="licenseServer">Specifies whether to retrieve licenses server only.</param>
        /// <param name="getExpiredLicenses">Specifies whether to retrieve expired license files or not(Default false)</param>
        /// <returns>Product licenses</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        public ProductLicenses GetProductLicenses(string sessionId, LicenseServer licenseServer, bool getExpiredLicenses = false)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Read);

                return new ServerReader().GetProductLicenses(licenseServer, getExpiredLicenses);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion License
    }
}
