/*
 * Wraps the custom activity type repository for reading and writing custom services and custom
 * service groups. Each reader method except GetCustomServicesNoTransaction gets a fresh repository
 * from RepositoryFactory, runs the call inside a scope created with
 * TransactionScopeOption.Suppress, and completes the scope before returning the result. The writer
 * methods use scopes from the parameterless TransactionFactory.CreateTransaction instead. Adding a
 * group first adds or looks up a category named after the group and links the group to it.
 * Deleting a custom service also drops it from the QuickApps allowed-process list in the server
 * settings when the repository reports that the delete succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Factories;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.CustomActivityType
{
    /// <summary>
    /// Holds no fields; each method builds its own repository, so an instance needs no setup and
    /// keeps no state between calls.
    /// </summary>
    public class CustomActivityTypeReader
    {
        /// <summary>
        /// The optional resourceIdentity defaults to null and is passed unchanged to the
        /// repository, so any per-resource narrowing happens there.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "required")]
        public CustomServiceGroupCollection GetCustomServiceGroups(CustomServiceGroupFilter customServiceGroupFilter, ResourceIdentity resourceIdentity = null)
        {
            // Declared outside the using block so the value read inside the scope can still be
            // returned after the scope is disposed.
            CustomServiceGroupCollection customServiceGroupCollection = null;
            // With Suppress, the read does not join any ambient transaction the caller has open,
            // so it is not rolled back or held by the caller's transaction.
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customServiceGroupCollection = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServiceGroups(customServiceGroupFilter, resourceIdentity);
                transaction.Complete();
            }
            return customServiceGroupCollection;
        }

        public CustomServiceSummaryCollection GetCustomServices(CustomServiceFilter customServiceFilter)
        {
            CustomServiceSummaryCollection customServiceSummaryCollection = null;
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customServiceSummaryCollection = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServices(customServiceFilter);
                transaction.Complete();
            }
            return customServiceSummaryCollection;
        }

        /// <summary>
        /// Unlike GetCustomServices, no scope is opened here, so the repository call runs in
        /// whatever transaction context the caller already has.
        /// </summary>
        public CustomServiceSummaryCollection GetCustomServicesNoTransaction(CustomServiceFilter customServiceFilter)
        {
            return RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServices(customServiceFilter);
        }

        public CustomServiceIdentityCollection GetCustomServiceVersions(CustomServiceIdentity customServiceIdentity)
        {
            CustomServiceIdentityCollection customServiceVersionIdentities = null;
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customServiceVersionIdentities = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServiceVersions(customServiceIdentity);
                transaction.Complete();
            }
            return customServiceVersionIdentities;
        }

        /// <summary>
        /// If the repository throws, the scope is disposed without Complete and the exception
        /// reaches the caller, because nothing here catches it.
        /// </summary>
        public CustomService GetCustomService(CustomServiceIdentity customServiceIdentity)
        {
            CustomService customService = null;
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customService = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomService(customServiceIdentity);
                transaction.Complete();
            }
            return customService;
        }

        /// <summary>
        /// The id collection is passed on as is; empty or duplicate ids are not handled here and go
        /// straight to the repository.
        /// </summary>
        public CustomServiceCollection GetCustomServicesByIdentities(StringCollection collection)
        {
            CustomServiceCollection customServiceCollection = null;
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customServiceCollection = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServicesByIdentities(collection);
                transaction.Complete();
            }
            return customServiceCollection;
        }

        public CustomServiceGroupCollection GetCustomServiceGroupsByIdentities(StringCollection collection)
        {
            CustomServiceGroupCollection customServiceCollection = null;
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customServiceCollection = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServiceGroupsByIdentities(collection);
                transaction.Complete();
            }
            return customServiceCollection;
        }

        public CustomServiceCollection GetCustomServicesUsedInProcess(ProcessIdentity processId)
        {
            CustomServiceCollection customServices = null;
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customServices = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServicesUsedInProcess(processId);
                transaction.Complete();
            }
            return customServices;
        }

        /// <summary>
        /// Both the form identity and the target device are forwarded unchanged in the same
        /// suppressed read.
        /// </summary>
        public CustomServiceIdentityCollection GetCustomServicesUsedInforms(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
        {
            CustomServiceIdentityCollection collection = null;
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                collection = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServicesUsedInforms(formIdentity, formTargetDevice);
                transaction.Complete();
            }
            return collection;
        }

        public CustomServiceGroup GetCustomServiceGroup(CustomServiceGroupIdentity customServiceGroupIdentity)
        {
            CustomServiceGroup customServiceGroup = null;
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customServiceGroup = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServiceGroup(customServiceGroupIdentity);
                transaction.Complete();
            }
            return customServiceGroup;
        }

        public CustomServiceIdentityCollection GetCustomServicesInGroups(StringCollection groupIds)
        {
            CustomServiceIdentityCollection idCollection = new CustomServiceIdentityCollection();

            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                idCollection = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServicesInGroups(groupIds);
                transaction.Complete();
            }
            return idCollection;
        }

    }


    /// <summary>
    /// Each write runs its repository call in a scope from the parameterless CreateTransaction and
    /// calls Complete only after every step inside the scope has returned without throwing.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "required")]
    public class CustomActivityTypeWriter
    {

        /// <summary>
        /// Both arguments are checked for null before any work, but customServiceGroup.Identity is
        /// then read without a check, so it must already be set. The category step runs before the
        /// scope below is opened, so it is not part of that scope.
        /// </summary>
        public CustomServiceGroup AddCustomServiceGroup(
            CustomServiceGroup customServiceGroup,
            ResourceIdentity resource)
        {
            CustomServiceGroup addedCustomServiceGroup = null;

            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("customServiceGroup", customServiceGroup);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);

            //See if we can find the category by reading if it already exists or we have to create one.
            Model.Categories.Category newCategory = new Model.Categories.Category()
                                               {
                                                   Identity = new Model.Categories.CategoryIdentity { AutomaticallyPopulate = false, Name = customServiceGroup.Identity.Name }
                                               };
            //Adding access to AutomationAdmins role
            ResourceAccess resourceAccess = new ResourceAccess();
            // One fixed resource id is granted access on the new category. It is set through the
            // ResourceIdentity that the new ResourceAccess must already hold.
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            newCategory.ResourceAccessList.Add(resourceAccess);
            newCategory.LastModifiedUser = resource.Id;

            // When the category already exists, AddOrGetCategory returns the object read from
            // storage. The access list and last-modified user built above are not carried over
            // from the passed object.
            newCategory = AddOrGetCategory(newCategory);
            // A fresh CategoryIdentity holding only the Id is attached to the group, not the
            // returned identity object itself.
            customServiceGroup.Category = new Model.Categories.CategoryIdentity { Id = newCategory.Identity.Id };


            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                // The caller gets back the group object returned by the repository, not the one
                // passed in.
                addedCustomServiceGroup = RepositoryFactory.CreateCustomActivityTypeRepository().AddCustomServiceGroup(customServiceGroup, resource, false, null);
                transaction.Complete();
            }

            return addedCustomServiceGroup;

        }

        /// <summary>
        /// Adds the category if the category does not exist. If it exists, returns the category by reading it.
        /// Required when creating custom service group in form designer.
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        private Model.Categories.Category AddOrGetCategory(Model.Categories.Category category)
        {
            Categories.CategoryWriter categoryWriter = new Categories.CategoryWriter();
            try
            {
                // On success, the identity returned by AddCategory replaces the one the caller
                // built, and the same object is returned.
                category.Identity = categoryWriter.AddCategory(category, true);
            }
            catch (System.Exception ex)
            {
                // The exception's InnerException, cast to DbException, is tested against the SQL
                // Server rules for unique-constraint and primary-key errors. Only those two cases
                // are treated as the category already existing.
                if (DatabaseAccessor.IsUniqueConstraintError(ex.InnerException as DbException, DatabaseType.SqlServer)
                    || (DatabaseAccessor.IsPrimaryKeyConstraintError(ex.InnerException as DbException, DatabaseType.SqlServer)))
                {
                    // The Id is cleared so the lookup receives an identity that carries the
                    // caller's name and no Id.
                    category.Identity.Id = null;
                    Categories.CategoryReader categoryReader = new Categories.CategoryReader();
                    // The object read here replaces the passed one entirely, so whatever the
                    // caller set on it is not carried over.
                    category = categoryReader.GetCategory(category.Identity);
                }
                else
                {
                    // Any other failure is converted and thrown, so the method never returns a
                    // category that was neither added nor read.
                    throw Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
            return category;
        }

        /// <summary>
        /// The update completes only if the repository call returns without throwing; otherwise the
        /// scope is disposed uncompleted.
        /// </summary>
        public void UpdateCustomServiceGroup(CustomServiceGroup customServiceGroup, ResourceIdentity resource)
        {
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCustomActivityTypeRepository().UpdateCustomServiceGroup(customServiceGroup, resource);
                transaction.Complete();
            }
        }

        public void DeleteCustomServiceGroup(CustomServiceGroupIdentity customServiceGroupIdentity)
        {
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateCustomActivityTypeRepository().DeleteCustomServiceGroup(customServiceGroupIdentity);
                transaction.Complete();
            }
        }

        /// <summary>
        /// The settings cleanup runs inside the same scope as the delete. An exception from
        /// RemoveFromSettings therefore leaves the scope without Complete.
        /// </summary>
        public void DeleteCustomService(CustomServiceIdentity customServiceIdentity, ResourceIdentity resourceIdentity, bool isSolutionRollback = false, Core.Model.Tags.TagIdentityCollection tags = null)
        {
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                // result is the repository's report that a delete happened. For example,
                // isSolutionRollback false with result true removes the entry from settings, while
                // result false or a rollback leaves the settings untouched.
                bool result = RepositoryFactory.CreateCustomActivityTypeRepository().DeleteCustomService(customServiceIdentity, resourceIdentity, isSolutionRollback, tags);

                // If we are rolling-back a solution, we don't want to remove the custom service from the allowed processes since we
                // don't know at this point what state it was in prior to 
                if (!isSolutionRollback && result)
                {
                    RemoveFromSettings(customServiceIdentity, resourceIdentity);
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// customServiceGroups is passed by ref to the repository, which may replace the
        /// dictionary; the caller sees whatever reference is held after the call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "This is required as agreed with Arch team")]
        public ProcessImportItemValidationData ImportCustomServiceGroup(CustomServiceGroup customServiceGroup, ResourceIdentity resource, ref Dictionary<CustomServiceGroup, CustomServiceGroup> customServiceGroups, bool overwrite = false)
        {
            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                validationData = RepositoryFactory.CreateCustomActivityTypeRepository().ImportCustomServiceGroup(customServiceGroup, resource, ref customServiceGroups, overwrite);
                transaction.Complete();
            }
            return validationData;
        }

        /// <summary>
        /// isImport is forwarded unchanged, and the validation data returned to the caller is
        /// whatever the repository produced.
        /// </summary>
        public ProcessImportItemValidationData AddCustomService(CustomService customService, DalsaTix.Core.Model.Resources.ResourceIdentity resource, bool isImport)
        {
            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            using (System.Transactions.TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                validationData = RepositoryFactory.CreateCustomActivityTypeRepository().AddCustomService(customService, resource, isImport);
                transaction.Complete();
            }
            return validationData;
        }

        #region Private methods

        /// <summary>
        /// Removes the custom service from the allowed processes in the server settings.
        /// </summary>
        /// <param name="customServiceIdentity">CustomService to remove from allowed processes in server settings.</param>
        /// <param name="resourceIdentity">User performing the operation. Used for audit.</param>
        private void RemoveFromSettings(CustomServiceIdentity customServiceIdentity, ResourceIdentity resourceIdentity)
        {
            // Get the QuickApp settings
            Server.ServerReader serverReader = new Server.ServerReader();
            // Only the QuickAppsSettings section is requested, and the same section is named again
            // when the settings are written back below.
            var serverSettings = serverReader.GetServerSettings3((short)Model.Enumerations.ServerSettingsSection.QuickAppsSettings);

            // Remove any quick apps associated with the CustomService
            var index = serverSettings.ServerSettings.ServerEntity.QuickAppsSettings.AllowedProcesses.FindIndex(allowedProcess => allowedProcess.Id == customServiceIdentity.Id);
            // FindIndex gives -1 when no allowed process has the service's Id, and then nothing is
            // written. Only the first match is removed, so a second entry with the same Id would
            // stay in the list.
            if (index != -1)
            {
                serverSettings.ServerSettings.ServerEntity.QuickAppsSettings.AllowedProcesses.RemoveAt(index);

                // Save the new settings
                Server.ServerWriter serverWriter = new Server.ServerWriter();
                // The settings are saved only after an entry was removed, with resourceIdentity
                // passed along for the update.
                serverWriter.UpdateServerSettings4(serverSettings, resourceIdentity, Model.Enumerations.ServerSettingsSection.QuickAppsSettings);
            }
        }

        #endregion
    }


}
