#pragma warning disable CA1305

namespace DalsaTix.Core.Server
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Transactions;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Forms;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.DeploymentSchedules;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Server.TextCodes;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Variables;

    /// <summary>
    /// This class exposes all the APIs that enable Adding, Updating or Deleting various Server Settings and Utilities
    /// </summary>
    public partial class ServerWriter
    {
        /// <summary>
        /// Adds the navigation menu.
        /// </summary>
        /// <param name="navigationMenu">The platform resource navigation menu.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <returns>
        /// Navigation Menu Identity
        /// </returns>
        public NavigationMenuIdentity AddNavigationMenu(NavigationMenu navigationMenu, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("navigationMenu", navigationMenu);
            // The default is replaced by the repository result; the null argument is the second
            // parameter expected by the repository call.
            NavigationMenuIdentity result = new NavigationMenuIdentity();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                result = RepositoryFactory.CreateServerRepository().AddNavigationMenu(navigationMenu, null, isImport);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Deletes the navigation menu.
        /// </summary>
        /// <param name="navigationMenuIdentity">The navigation menu identity.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void DeleteNavigationMenu(NavigationMenuIdentity navigationMenuIdentity, CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity)
        {
            // The parameter name reported on failure is "navigationMenu", not the actual argument
            // name.
            ArgumentValidator.ValidateForNotNull("navigationMenu", navigationMenuIdentity);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeleteNavigationMenu(navigationMenuIdentity, categoryIdentity, resourceIdentity);
                transaction.Complete();
            }
        }

        /// <summary>
        /// This API is used for deleting a Web Service Proxy given its identity
        /// </summary>
        /// <param name="webServiceIdentity"> Identity of the Web Service to be deleted </param>
        public void DeleteWebServiceProxy(WebServiceIdentity webServiceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("WebServiceIdentity", webServiceIdentity);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                WebService webServiceToDelete = new WebService();
                // A non-empty Id selects lookup by identity; otherwise the lookup is by name with
                // an empty category.
                if (!string.IsNullOrEmpty(webServiceIdentity.Id))
                {
                    webServiceToDelete = serverRepository.GetWebServiceReference(webServiceIdentity);
                }
                else
                {
                    webServiceToDelete = serverRepository.GetWebServiceDetailsUsingNameAndCategory(webServiceIdentity.Name, string.Empty);
                }

                // Only the generated proxy assembly file is deleted here; no repository delete
                // call is made in this method. A file deletion is not rolled back by the
                // transaction if something later fails.
                if (webServiceToDelete != null)
                {
                    // Delete the webService Proxy dll stub
                    FileAccessor.DeleteFile(Path.Combine(CommonReadOnlyGlobalSettings.GetBuilderInstallLocation(), "Generated Assemblies\\Webservice Proxies", webServiceToDelete.ProxyDllName));
                }

                transaction.Complete();
            }
        }

        /// <summary>
        /// Deletes a resource extension entity
        /// </summary>
        /// <param name="entityDefinitionIdentity">Resource extension entity definition identity</param>
        /// <param name="raiseNotFoundException">A flag object to specify if it should raise a notFoundException if the source of an entity is not found within the MultiResourceExtension data</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required to pass the parameter with default value")]
        public void DeleteResourceExtensionEntity(SPPEntityDefinitionIdentity entityDefinitionIdentity, bool raiseNotFoundException = false)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);
            // The Id is checked separately because the repository delete is keyed on it.
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity Id", entityDefinitionIdentity.ID);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeleteResourceExtensionEntity(entityDefinitionIdentity, raiseNotFoundException);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Modifies the target definition.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="targetDefinition">The target definition.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <returns>
        /// Target Definition
        /// </returns>
        public TargetDefinition ModifyTargetDefinition(ResourceIdentity resourceIdentity, TargetDefinition targetDefinition, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                // Only the resource Id is passed to the repository; the returned definition
                // replaces the argument and is what the caller gets back.
                targetDefinition = RepositoryFactory.CreateServerRepository().ModifyTargetDefinition(resourceIdentity.Id, targetDefinition, isImport);
                transaction.Complete();
            }

            return targetDefinition;
        }

        /// <summary>
        /// Modifies the alert definition.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="alertDefinition">The alert definition.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <returns>
        /// Alert Definition
        /// </returns>
        public AlertDefinition ModifyAlertDefinition(ResourceIdentity resourceIdentity, AlertDefinition alertDefinition, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                // As with target definitions, the repository result replaces the argument and is
                // returned.
                alertDefinition = RepositoryFactory.CreateServerRepository().ModifyAlertDefinition(resourceIdentity.Id, alertDefinition, isImport);
                transaction.Complete();
            }

            return alertDefinition;
        }

        /// <summary>
        /// Modifies the schedule.
        /// </summary>
        /// <param name="jobScheduler">The job scheduler.</param>
        /// <param name="getRollbackLogData">if set to <c>true</c> [get rollback log data].</param>
        /// <returns>
        /// Job Schedule
        /// </returns>
        /// <exception cref="System.ArgumentNullException">jobScheduler cannot be null</exception>
        public JobSchedule ModifySchedule(JobSchedule jobScheduler, bool getRollbackLogData = false)
        {
            ArgumentValidator.ValidateForNotNull("jobScheduler", jobScheduler);
            // The empty instance is always overwritten by the repository result; an exception
            // leaves no value returned.
            JobSchedule modifiedJobSchedule = new JobSchedule();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                modifiedJobSchedule = RepositoryFactory.CreateJobSchedulerRepository().UpdateJobSchedule(jobScheduler, getRollbackLogData);
                transaction.Complete();
            }

            return modifiedJobSchedule;
        }

        /// <summary>
        /// Adds the schedule.
        /// </summary>
        /// <param name="jobSchedule">The job schedule.</param>
        /// <returns>JobSchedule system generated Identity</returns>
        public JobScheduleIdentity AddSchedule(JobSchedule jobSchedule)
        {
            ArgumentValidator.ValidateForNotNull("jobSchedule", jobSchedule);
            JobScheduleIdentity addedJobScheduleIdentity = new JobScheduleIdentity();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                addedJobScheduleIdentity = RepositoryFactory.CreateJobSchedulerRepository().AddJobSchedule(jobSchedule);
                transaction.Complete();
            }

            return addedJobScheduleIdentity;
        }

        /// <summary>
        /// Deletes the job scheduler.
        /// </summary>
        /// <param name="jobScheduleIdentity">The job schedule identity.</param>
        /// <exception cref="System.ArgumentNullException">jobScheduleIdentity cannot be null</exception>
        public void DeleteJobScheduler(JobScheduleIdentity jobScheduleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobScheduleIdentity", jobScheduleIdentity);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobSchedulerRepository().DeleteJobScheduler(jobScheduleIdentity);
                // Deployment schedules also own history rows; both deletes share one transaction
                // so neither is left behind alone.
                if (jobScheduleIdentity.ScheduleType == ScheduleType.DeploymentSchedule)
                {
                    RepositoryFactory.CreateServerRepository().DeleteDeploymentScheduleHistory(jobScheduleIdentity);
                }

                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates the next due date of the job schedule.
        /// </summary>
        /// <param name="jobSchedule">The job schedule.</param>
        /// <exception cref="System.ArgumentNullException">jobSchedule cannot be null</exception>
        public void UpdateNextDueDate(JobSchedule jobSchedule)
        {
            ArgumentValidator.ValidateForNotNull("jobSchedule", jobSchedule);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobSchedulerRepository().UpdateNextDueDate(jobSchedule);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Increments the number of occurrences so far count and the next due date of the job schedule.
        /// </summary>
        /// <param name="jobSchedule">The job schedule.</param>
        /// <exception cref="System.ArgumentNullException">jobSchedule cannot be null</exception>
        public void IncrementNumberOfOccursSoFarAndNextDueDate(JobSchedule jobSchedule)
        {
            ArgumentValidator.ValidateForNotNull("jobSchedule", jobSchedule);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobSchedulerRepository().IncrementNumberOfOccursSoFarAndNextDueDate(jobSchedule);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds the deployment schedule history.
        /// </summary>
        /// <param name="deploymentHistory">The deployment history.</param>
        /// <exception cref="System.ArgumentNullException">deploymentHistory cannot be null</exception>
        public void AddDeploymentScheduleHistory(DeploymentScheduleHistory deploymentHistory)
        {
            ArgumentValidator.ValidateForNotNull("deploymentHistory", deploymentHistory);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().AddDeploymentScheduleHistory(deploymentHistory);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates the deployment schedule history.
        /// </summary>
        /// <param name="deploymentScheduleHistory">The deployment schedule history.</param>
        public void UpdateDeploymentScheduleHistory(DeploymentScheduleHistory deploymentScheduleHistory)
        {
            ArgumentValidator.ValidateForNotNull("deploymentScheduleHistory", deploymentScheduleHistory);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateDeploymentScheduleHistory(deploymentScheduleHistory);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds the work allocation rule.
        /// </summary>
        /// <param name="workAllocationRuleEntity">The work allocation rule entity.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        public void AddWorkAllocationRule(WorkAllocationRuleEntity workAllocationRuleEntity, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("workAllocationRuleEntity", workAllocationRuleEntity);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().AddWorkAllocationRule(workAllocationRuleEntity, isImport);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Saves the localisation strings for import data.
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="localisationIdentity">The id of the Localisation.</param>
        /// <param name="localisationStringsValue">The Localisation strings value</param>
        /// <param name="overwrite">Flag to indicate whether to overwrite existing values or not</param>
        /// <param name="autoReleaseForms">Flag to indicate whether to update the resource checked in form for import</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "strings", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        public void SaveLocalisationStringsForImport(ResourceIdentity resource, LocalisationIdentity localisationIdentity, string localisationStringsValue, bool overwrite, bool autoReleaseForms)
        {
            ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);
            // Only null is rejected; an empty string is passed through to the save.
            ArgumentValidator.ValidateForNotNull("localisationStringsXml", localisationStringsValue);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                // optimized for Data Writer and Platform resources
                if (localisationIdentity.OwnerType == OwnerType.DataWriter
                    || localisationIdentity.OwnerType == OwnerType.StateService
                    || localisationIdentity.OwnerType == OwnerType.Structure
                    || localisationIdentity.OwnerType == OwnerType.MessageService
                    || localisationIdentity.OwnerType == OwnerType.ADSAdmin)
                {
                    serverRepository.SaveLocalisationStringsForImport(localisationIdentity, localisationStringsValue, overwrite);
                }
                else
                {
                    // Form Resources
                    if (localisationIdentity.OwnerType == OwnerType.Device)
                    {
                        IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                        FormIdentity formIdentity = new FormIdentity() { Id = localisationIdentity.Id };

                        if (autoReleaseForms)
                        {
                            // Update the form to assign its original identity, so that for imports, the form version would match with the one in Manifest
                            Form form = formRepository.GetForm(formIdentity);

                            // Only a checked-out form is saved again with an incremented version.
                            // For any other status the version on the localisation identity is
                            // left as supplied.
                            if (form.Status == FormStatus.CheckedOut)
                            {
                                // Must run before the save so the saved form, and the version
                                // copied into the localisation identity below, carry the
                                // incremented value.
                                this.IncrementFormVersion(form);

                                bool saveAsLocked = true;

                                // If the form was in a released state previously, LockedBy property would be null, for such cases, save the form as released
                                if (form.LockedBy == null)
                                {
                                    saveAsLocked = false;
                                }

                                FormWriter formWriter = new FormWriter();
                                formWriter.SaveForm(resource, form, saveAsLocked, false);
                                // Copied after the save so the strings saved below are tied to the
                                // form version just written.
                                localisationIdentity.Version = form.FormIdentity.Version;
                            }
                        }
                        else
                        {
                            // This is a workaround for Platform to identify changed forms and  get the latest versions during import
                            new FormWriter().UpdateFormInternalLastModifiedDate(formIdentity);
                        }

                        // Saved after the form handling so a version set by auto-release is used.
                        serverRepository.SaveLocalisationStringsForImport(localisationIdentity, localisationStringsValue, overwrite);
                    }

                    // Entity Resources
                    else if (localisationIdentity.OwnerType == OwnerType.EntityDefinition)
                    {
                        // Save Localisation Strings for Import
                        serverRepository.SaveLocalisationStringsForImport(localisationIdentity, localisationStringsValue, overwrite);

                        // Get existing Entity Definition
                        ServerReader reader = new ServerReader();
                        SPPEntityDefinitionIdentity taEntityDefinitionIdentity = new SPPEntityDefinitionIdentity() { ID = localisationIdentity.Id };
                        SPPEntityDefinition taEntityDefinition = reader.GetTAEntityDefinition(taEntityDefinitionIdentity);

                        // Update the TAEntityDefinition to update the LastModifiedInternal
                        this.UpdateEntityDefinition(taEntityDefinition, resource, true, default(DataFormat), true);
                    }

                    // NavigationMenu
                    else if (localisationIdentity.OwnerType == OwnerType.NavigationMenu)
                    {
                        // Save Localisation Strings for Import
                        serverRepository.SaveLocalisationStringsForImport(localisationIdentity, localisationStringsValue, overwrite);

                        // Get existing Navigation Menu
                        ServerReader reader = new ServerReader();
                        NavigationMenuIdentity navigationMenuIdentity = new NavigationMenuIdentity() { Id = localisationIdentity.Id };
                        NavigationMenu navigationMenu = reader.GetNavigationMenu(navigationMenuIdentity, false);

                        // Update the Navigation Menu to update the LastModifiedInternal
                        this.UpdateNavigationMenu(navigationMenu, string.Empty, true);
                    }

                    // SessionVariable
                    else
                    {
                        // User role strings affect every localizable session variable, so all of
                        // them are re-saved to refresh their modified dates. Non-localizable
                        // variables are skipped.
                        if (localisationIdentity.OwnerType == OwnerType.UserRole)
                        {
                            serverRepository.SaveLocalisationStringsForImport(localisationIdentity, localisationStringsValue, overwrite);
                            VariableReader variableReader = new VariableReader();

                            // Get all SessionVariables
                            List<SessionVariable> sessionVariables = variableReader.GetSessionVariables(null);

                            // Update localizable session variables
                            VariableWriter variableWriter = new VariableWriter();
                            foreach (SessionVariable sessionVariable in sessionVariables)
                            {
                                // Update LastModifiedInternal
                                if (sessionVariable.IsLocalizable)
                                {
                                    variableWriter.UpdateSessionVariable(sessionVariable, true);
                                }
                            }
                        }
                        else if (localisationIdentity.OwnerType == OwnerType.TextCode)
                        {
                            // Save Localisation Strings for Import
                            serverRepository.SaveLocalisationStringsForImport(localisationIdentity, localisationStringsValue, overwrite);

                            // Every text code is re-saved, not only those whose strings changed,
                            // so the cost grows with the total number of text codes.
                            ServerReader reader = new ServerReader();
                            ServerWriter writer = new ServerWriter();

                            // Get all text codes
                            List<TextCode> textCodes = reader.GetTextCodes(null);
                            foreach (TextCode textCode in textCodes)
                            {
                                // Update LastModifiedInternal
                                writer.UpdateTextCode(textCode, resource, true);
                            }
                        }
                    }
                }

                transaction.Complete();
            }
        }

        /// <summary>
        /// API to Update the Web Service Reference and Web Service References Configuration Table
        /// </summary>
        /// <param name="webService">Web Service which has to be Edited</param>
        /// <param name="isImport">Flag to indicate if the import operation is in progress or not </param>
        /// <returns>Model Web Service Details</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "In this case it is required")]
        public WebService UpdateWebServiceReference(WebService webService, bool isImport = false)
        {
            ArgumentValidator.ValidateForNotNull("webService", webService);
            WebService editedWebService = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                editedWebService = RepositoryFactory.CreateServerRepository().EditWebServiceReference(webService, isImport);
                // Integration references are refreshed inside the same transaction, so a failure
                // there rolls back the edit too.
                this.UpdateIntegrationReferencesForWebService(webService);
                transaction.Complete();
            }

            return editedWebService;
        }

        /// <summary>
        /// API to Add Web Service Reference and Web Service References Configuration Table
        /// </summary>
        /// <param name="webService">Web Service which has to be added</param>
        /// <param name="lastModifiedResource">Identity of the Resource which last modified this Referenced Resource</param>
        /// <param name="isImport">Flag to indicate if the import operation is in progress or not </param>
        public void AddWebServiceReference(WebService webService, ResourceIdentity lastModifiedResource, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("webService", webService);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().AddWebService(webService, lastModifiedResource, isImport);
                // Runs in the same transaction as the add, so the reference and its integration
                // data commit or roll back together.
                this.UpdateIntegrationReferencesForWebService(webService);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Takes the next available tasks.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>The WorkerTasks found matching the filter criteria</returns>
        public WorkerTaskCollection TakeWorkerTasks(WorkerTaskFilter filter)
        {
            // The filter is not validated here; a null filter goes straight to the repository.
            // Claiming tasks inside a transaction keeps the take atomic.
            WorkerTaskCollection result = new WorkerTaskCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                result = RepositoryFactory.CreateServerRepository().TakeWorkerTasks(filter);
                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Updates the batch timeout in the data store.
        /// </summary>
        /// <param name="batchId">The batch id.</param>
        /// <param name="dueDateTime">The due date time.</param>
        public void UpdateBatchSessionTimeout(string batchId, DateTime dueDateTime)
        {
            // An empty batch id is rejected as well as null.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("batchId", batchId);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateBatchSessionTimeout(batchId, dueDateTime);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates the business rule data in the data store.
        /// </summary>
        /// <param name="ruleIdentity">The rule identity.</param>
        /// <param name="updatedVariable">The updated variable.</param>
        public void SaveBusinessData(BusinessRuleIdentity ruleIdentity, BusinessDataVariable updatedVariable)
        {
            ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
            ArgumentValidator.ValidateForNotNull("updatedVariable", updatedVariable);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().SaveBusinessData(ruleIdentity, updatedVariable);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates a set of business variables in the database.
        /// </summary>
        /// <param name="ruleIdentity">The rule identity..</param>
        /// <param name="updatedVariables">The updated variables.</param>
        public void UpdateBusinessRuleData(BusinessRuleIdentity ruleIdentity, BusinessDataVariableCollection updatedVariables)
        {
            ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
            ArgumentValidator.ValidateForNotNull("updatedVariables", updatedVariables);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateBusinessRuleData(ruleIdentity, updatedVariables);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Removes the specified worker task from the work queue if retained is not true. Also used to remove the supplied worker task from the work queue, but is updated if the worker task will not be retried flag has been set to false,
        /// or is moved to the historical table if retained is true.
        /// </summary>
        /// <param name="workerTaskToComplete">The worker task to complete</param>
        /// <param name="newWorkerTask">New worker task information</param>
        /// <param name="recordHistory">if set to <c>true</c> [record history].</param>
        public void CompleteWorkerTask(WorkerTask workerTaskToComplete, WorkerTask newWorkerTask, bool recordHistory)
        {
            ArgumentValidator.ValidateForNotNull("workerTaskToComplete", workerTaskToComplete);

            // History timestamps are only finalised when history is requested and enabled for this
            // task type; otherwise the task is passed to the repository as supplied.
            if (recordHistory && GlobalSettings.ShouldRecordWorkerTaskHistory(workerTaskToComplete.TaskType))
            {
                // finialise the worker tasks times.
                // check first whether it has already been done, if not we can set the taken time as takenTime is not supplied.
                if (workerTaskToComplete.TakenDateTime.HasValue == false)
                {
                    // we need to get the datetime from the server
                    workerTaskToComplete = new ServerReader().GetWorkerTask(workerTaskToComplete.Identity.Id);
                    // Falls back to the local clock only when the stored row has no taken time
                    // either. This happens before the transaction opens, so the read and the
                    // completion are not in the same transaction.
                    if (workerTaskToComplete.TakenDateTime.HasValue == false)
                    {
                        workerTaskToComplete.TakenDateTime = DateTime.Now;
                    }
                }
            }

            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().CompleteWorkerTask(workerTaskToComplete, newWorkerTask, recordHistory);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds a worker task to the work queue.
        /// </summary>
        /// <param name="workerTask">The worker task to add</param>
        /// <param name="retryTask">Whether the work queue is to be re added as no one currently has time to handle errors.</param>
        /// <param name="ignorePrimaryKeyError">if set to <c>true</c> [ignore primary key error].</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is Ok")]
        public void AddWorkerTask(WorkerTask workerTask, bool retryTask = false, bool ignorePrimaryKeyError = false)
        {
            ArgumentValidator.ValidateForNotNull("workerTask", workerTask);

            // The first attempt uses the caller's retry flag; if it reports failure, exactly one
            // more attempt is made with retry forced to true. The result of the second attempt is
            // ignored, so a second failure is silent to the caller.
            if (!this.InternalAddWorkerTask(workerTask, retryTask, ignorePrimaryKeyError))
            {
                // Sometimes the tasks are stale .... We should just try one more time.
                this.InternalAddWorkerTask(workerTask, true, ignorePrimaryKeyError);
            }
        }

        /// <summary>
        /// Resets the Status of all Timed Out WorkerTasks to Pending.
        /// </summary>
        public void ResetTimedOutWorkerTasks()
        {
            // Resets all timed-out tasks in one transaction.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().ResetTimedOutWorkerTasks();
                transaction.Complete();
            }
        }

        /// <summary>
        /// Update the status of the machine who sends the heartbeat
        /// </summary>
        public void UpdateMachineStatus()
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                // Records the heartbeat for the service type this process runs as.
                RepositoryFactory.CreateServerRepository().MachineHeartbeat(ServiceHelper.GetServiceType);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Update Status of all WorkerTasks of Failed NonSystemTasks to Pending.
        /// </summary>
        /// <param name="nonSystemTasksFilter">The Non system Task filters like Role id, Failed time interval and Time Period.</param>
        public void ActivateFailedNonSystemTasks(NonSystemTasksFilter nonSystemTasksFilter)
        {
            bool failedTaskActivationStatus = true;
            // Runs the repository call in a fresh transaction per pass and repeats while it
            // returns true, so each batch commits on its own. The loop ends only when the
            // repository reports false; if it never does, this method never returns.
            do
            {
                using (TransactionScope transaction = TransactionFactory.CreateTransaction())
                {
                    failedTaskActivationStatus = RepositoryFactory.CreateServerRepository().ActivateFailedNonSystemWorkerTask(nonSystemTasksFilter);
                    transaction.Complete();
                }
            }
            while (failedTaskActivationStatus == true);
        }

        /// <summary>
        /// Delete all Failed NonSystem WorkerTasks which are running based on a role id picked from the queue.
        /// </summary>
        /// <param name="nonSystemTasksFilter">The Non system Task filters like Role id.</param>
        public void DeleteFailedNonSystemWorkerTasks(NonSystemTasksFilter nonSystemTasksFilter)
        {
            bool taskDeletionStatus = true;
            // Same batching pattern as activation: one committed transaction per call, repeated
            // until the repository returns false. Work already committed by earlier passes stays
            // committed if a later pass throws.
            do
            {
                using (TransactionScope transaction = TransactionFactory.CreateTransaction())
                {
                    taskDeletionStatus = RepositoryFactory.CreateServerRepository().DeleteFailedNonSystemWorkerTasks(nonSystemTasksFilter);
                    transaction.Complete();
                }
            }
            while (taskDeletionStatus == true);
        }
    }
}
