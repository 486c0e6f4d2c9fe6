/*
 * Collects, for a package export, the artifacts linked to chosen business rules, custom services,
 * custom service groups and categories, recording them in SpaPackageData and walking on into
 * process associations. Category handling is the hub: it expands categories with their
 * subcategories, builds a PackageArtifactFilter from them, and then queries processes, business
 * rules, custom services, forms, form templates, custom service groups and server variables for
 * those categories. A shared associationsRead collection holds category ids already handled, so
 * repeated or recursive calls skip them. A not-found error for a rule, service or group becomes a
 * MissingAssociations entry, and other errors are rethrown as faults. The comparison methods load
 * this system's data models, currency codes and folder types and pass them with the left package
 * data to the matching Build methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Categories;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.SpaPackage;
using System.ServiceModel;
using System.ServiceModel.Activation;
using SystemException = DalsaTix.Common.ErrorHandling.SystemException;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {

        #region Associations
        /// <summary>
        /// Resolves the given business rule ids to the processes that own them and, only for a
        /// Default package type, walks those processes through GetProcessAssociations with the same
        /// associationsRead and options. The rules themselves are recorded by the internal call, so
        /// they are kept even when no process walk happens.
        /// </summary>
        private void GetBusinessRuleAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, Model.Resources.ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            // get the process identities for the business rules
            ProcessIdentityCollection processIdentities = InternalGetBusinessRuleAssociations(spaPackageData, packageItem);

            // If no rule could be read, or the package type is not Default, the method ends after
            // the rules were recorded.
            if ((processIdentities.Count > 0) && (itemAssociations.SpaPackageType == SpaPackageType.Default))
            {
                // Now get all of the associations by Process.
                StringCollection categories = new StringCollection();

                // Although named categories, this list holds process ids; AddUniqueRange keeps one
                // entry per id, so rules R1 and R2 in the same process P give ItemIds {P}.
                categories.AddUniqueRange(processIdentities.Select(a => a.Id));

                // A new item is built so the caller's packageItem keeps its list of rule ids.
                SpaPackageItem spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Process, ItemIds = categories };

                this.GetProcessAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations, false);
            }
        }

        /// <summary>
        /// Get the process associations based on the service identities
        /// </summary>
        private void GetCustomServiceAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, Model.Resources.ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            // get the process identities for the custom services
            ProcessIdentityCollection processIdentities = InternalGetCustomServiceAssociations(spaPackageData, packageItem);

            // As for business rules, only a Default package type with at least one resolved
            // service goes on to the process walk.
            if ((processIdentities.Count > 0) && (itemAssociations.SpaPackageType == SpaPackageType.Default))
            {
                // Now get all of the associations by Process.
                StringCollection categories = new StringCollection();

                // The ids here are the custom service ids themselves, because
                // InternalGetCustomServiceAssociations builds each process identity from the
                // service's own Id, Name and Version.
                categories.AddUniqueRange(processIdentities.Select(a => a.Id));

                // The item is typed CustomService while its ids are handed to
                // GetProcessAssociations.
                SpaPackageItem spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.CustomService, ItemIds = categories };

                this.GetProcessAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations, false);
            }
        }

        /// <summary>
        /// Reads each business rule id through ServerReader and returns the unique process
        /// identities of the rules found. When spaPackageData is null, only the process identities
        /// are gathered and missing rules are skipped without being recorded.
        /// </summary>
        private ProcessIdentityCollection InternalGetBusinessRuleAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem)
        {
            ServerReader reader = new ServerReader();
            ProcessIdentityCollection processIdentities = new ProcessIdentityCollection();

            // Declared outside the loop and reassigned on each successful read; a failed read
            // either continues or throws, so a previous rule is never reused.
            BusinessRule businessRule = null;

            // get the process identities for the business rules
            foreach (string businessRuleIdentity in packageItem.ItemIds)
            {
                BusinessRuleIdentity identity = new BusinessRuleIdentity { Id = businessRuleIdentity };
                try
                {
                    businessRule = reader.GetBusinessRule(identity);
                }
                catch (SystemException ex)
                {
                    // Only BusinessRuleNotFound is tolerated; the rule becomes a missing
                    // association whose single id is the formatted error message, naming the rule
                    // by Name or, when that is empty, by Id.
                    if (ex.ErrorCode == ErrorCode.BusinessRuleNotFound)
                    {
                        if (spaPackageData != null)
                        {
                            // The missing entry is typed Process and uses the
                            // BussinessRuleItemNotFound message text.
                            SpaPackageItem missingAssociation = new SpaPackageItem { ItemIds = new StringCollection(), ItemType = SpaPackageItemType.Process };
                            missingAssociation.ItemIds.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.BussinessRuleItemNotFound), String.IsNullOrEmpty(identity.Name) ? identity.Id : identity.Name));
                            spaPackageData.MissingAssociations.Add(missingAssociation);
                        }
                        continue;
                    }

                    // rethrowing
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }

                if (spaPackageData != null)
                {
                    // The rule is recorded by its identity as read from the server, not by the
                    // id-only identity built above.
                    spaPackageData.BusinessRules.AddUnique(businessRule.Identity);
                }

                // AddUnique keeps one entry per process, so several rules of one process add it
                // once.
                processIdentities.AddUnique(businessRule.ProcessIdentity);
            }

            return processIdentities;
        }

        /// <summary>
        /// Reads each custom service id through CustomActivityTypeReader, records the service and
        /// its group in spaPackageData, and returns process identities made from the services. A
        /// CustomServiceNotFound error adds a MissingAssociations entry and moves on; any other
        /// error is thrown as a fault.
        /// </summary>
        private ProcessIdentityCollection InternalGetCustomServiceAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem)
        {  
            CustomActivityTypeReader reader = new CustomActivityTypeReader();

            // get the process identities for the custom services
            ProcessIdentityCollection processIdentities = new ProcessIdentityCollection();
            CustomService customService = null;

            foreach (string customServiceIdentity in packageItem.ItemIds)
            {
                CustomServiceIdentity identity = new CustomServiceIdentity { Id = customServiceIdentity };

                try
                {
                    customService = reader.GetCustomService(identity);
             
                }
                catch (SystemException ex)
                {
                    if (ex.ErrorCode == ErrorCode.CustomServiceNotFound)
                    {
                        // The missing entry is typed CustomService and its only id is the
                        // formatted not-found message, using Name or else Id.
                        SpaPackageItem missingAssociation = new SpaPackageItem { ItemIds = new StringCollection(), ItemType = SpaPackageItemType.CustomService };
                        missingAssociation.ItemIds.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CustomServiceNotFound), String.IsNullOrEmpty(identity.Name) ? identity.Id : identity.Name));
                        spaPackageData.MissingAssociations.Add(missingAssociation);
                        continue;
                    }

                    // rethrowing
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }

                if (spaPackageData != null)
                {   
                    // New identity objects copy just Id and Name from the service read, and the
                    // service's group is recorded alongside it.
                    spaPackageData.CustomServiceIdentities.AddUnique(new CustomServiceIdentity { Id = customService.Identity.Id, Name = customService.Identity.Name });
                    spaPackageData.CustomServiceGroupIdentities.AddUnique(new CustomServiceGroupIdentity { Id = customService.Identity.Group.Id, Name = customService.Identity.Group.Name });
                }
                // The service's own Id, Name and Version become a process identity, so the caller
                // walks the service as a process.
                processIdentities.AddUnique(new ProcessIdentity { Id = customService.Identity.Id, Name = customService.Identity.Name, Version = customService.Identity.Version });
            }

            return processIdentities;
        }

        /// <summary>
        /// Reads each custom service group id and records the group identities found; it returns
        /// nothing and starts no further association walk.
        /// </summary>
        private void InternalGetCustomServiceGroupAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem)
        {
            CustomActivityTypeReader reader = new CustomActivityTypeReader();

            CustomServiceGroup customServiceGroup = null;
            foreach (string customServiceGroupIdentity in packageItem.ItemIds)
            {
                CustomServiceGroupIdentity identity = new CustomServiceGroupIdentity { Id = customServiceGroupIdentity };

                try
                {
                    customServiceGroup = reader.GetCustomServiceGroup(identity);
                }
                catch (SystemException ex)
                {
                    // A CustomServiceGroupNotFound error becomes a missing association typed
                    // CustomServiceGroup, and the loop goes on with the next id.
                    if (ex.ErrorCode == ErrorCode.CustomServiceGroupNotFound)
                    {
                        SpaPackageItem missingAssociation = new SpaPackageItem { ItemIds = new StringCollection(), ItemType = SpaPackageItemType.CustomServiceGroup };
                        missingAssociation.ItemIds.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CustomServiceGroupNotFound), String.IsNullOrEmpty(identity.Name) ? identity.Id : identity.Name));
                        spaPackageData.MissingAssociations.Add(missingAssociation);
                        continue;
                    }

                    // rethrowing
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);                
                }

                // Only Id and Name of the group read are copied into the recorded identity.
                spaPackageData.CustomServiceGroupIdentities.AddUnique(new CustomServiceGroupIdentity { Id = customServiceGroup.Identity.Id, Name = customServiceGroup.Identity.Name });
            }
        }

        /// <summary>
        /// Expands the given category ids with their subcategories for the resource, records them,
        /// marks the new ids as read, and for a Default package type gathers every artifact type
        /// tied to those categories through one shared filter. The associationsRead list is updated
        /// here, so nested calls that reach the same categories do not expand them again.
        /// </summary>
        private void GetCategoryAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, Model.Resources.ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
        {
            CategoryIdentityCollection categoryIdentities = new CategoryIdentityCollection();

            foreach (var id in packageItem.ItemIds)
            {
                // Ids already in associationsRead are skipped, so a category reached twice through
                // nested calls is not expanded twice.
                if (!associationsRead.Contains(id))
                {
                    CategoryReader reader = new CategoryReader();
                    CategoryIdentity identity = new CategoryIdentity { Id = id };

                    categoryIdentities.AddUniqueCategory(identity);

                    // Subcategories are appended with AddRange, so an id can occur more than once
                    // here; the unique adds below keep a single copy.
                    categoryIdentities.AddRange(reader.GetSubcategoriesForCategory(identity, resourceIdentity));
                }
            }

            spaPackageData.Categories.AddUniqueRange(categoryIdentities);

            // categoryIds receives only ids not yet read, and each is marked read at once; for
            // input {A} with subcategory B already read, categoryIds is {A} and associationsRead
            // gains A.
            StringCollection categoryIds = new StringCollection();
            foreach (var id in categoryIdentities)
            {
                if (!associationsRead.Contains(id.Id))
                {
                    categoryIds.AddUniqueString(id.Id);
                    associationsRead.AddUniqueString(id.Id);
                }
            }

            // note that associations only apply to the actual export task running such export. This should not be executed as part a package instantiation/export
            if ((categoryIdentities.Count > 0) && (itemAssociations.SpaPackageType == SpaPackageType.Default))
            {
                // define an art filter accordingly
                PackageArtifactFilter packageArtifactFilter = new PackageArtifactFilter();
                // The filter selects by category only, with no modified-date limit and any
                // artifact type.
                packageArtifactFilter.UseCategoryFilter = true;
                packageArtifactFilter.UseModifiedDateFilter = false;
                packageArtifactFilter.Categories = categoryIds;
                packageArtifactFilter.ArtifactType = PackageType.Any;

                // This block runs whenever categoryIdentities is not empty, even if categoryIds
                // ended up empty. Each of the following helpers assigns a new list to
                // packageItem.ItemIds, so after this block the caller's packageItem no longer
                // holds the category ids it passed in.
                GetProcessIdentitiesAndAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, packageArtifactFilter, itemAssociations);

                // now lets find the business rules for this set of categories
                GetBusinessRuleIdentitiesAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, packageArtifactFilter, itemAssociations);

                // Lets do the same for the custom service items
                GetCustomServiceIdentitiesAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, packageArtifactFilter, itemAssociations);

                GetFormIdentitiesAndAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, packageArtifactFilter, itemAssociations);

                GetFormTemplateIdentitiesAndAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, packageArtifactFilter, itemAssociations);

                // Passed by ref, though the callee only adds to the collection and does not
                // reassign it.
                GetCustomServiceGroupIdentitiesForCategories(ref spaPackageData, packageArtifactFilter);

                // Server variables are gathered per category in the filter, for this server and
                // the given resource.
                GetServerVariablesForCategories(spaPackageData, packageArtifactFilter, resourceIdentity);

                SpaPackageItemAssociations spaPackageAssociation = new SpaPackageItemAssociations();
                // Runs after all the gathering above, so it works on the fully populated package
                // data and the same filter.
                spaPackageAssociation.PopulateCategoryAssociations(spaPackageData, packageArtifactFilter);
            }
        }

        /// <summary>
        /// Queries this server, identified by GlobalSettings.ServerId, once per category id in the
        /// filter, scoped to the resource and category, and records each variable identity that is
        /// not null; two category ids mean two GetServerVariables calls. A null or empty category
        /// list makes no calls.
        /// </summary>
        private void GetServerVariablesForCategories(SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter, Model.Resources.ResourceIdentity resourceIdentity)
        {
            string serverId = GlobalSettings.ServerId;
            CategoryIdentityCollection categoryCollection = new CategoryIdentityCollection();
            ServerReader reader = new ServerReader();
            ServerIdentity source = new ServerIdentity { Id = serverId, Name = string.Empty };

            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                foreach (var id in packageArtifactFilter.Categories)
                {
                    categoryCollection.Add(new CategoryIdentity { Id = id });
                }
            }

            foreach (var categoryIdentity in categoryCollection)
            {
                // The empty collection is replaced by the reader's result on the next lines.
                VariableCollection variables = new VariableCollection();
                ServerVariablesFilter serverVariablesFilter = new ServerVariablesFilter();
                serverVariablesFilter.ServerIdentity = source;
                serverVariablesFilter.ResourceIdentity = resourceIdentity;
                serverVariablesFilter.CategoryIdentity = categoryIdentity;
                variables = reader.GetServerVariables(source, serverVariablesFilter);

                foreach (var variable in variables)
                {
                    if (variable.Identity != null)
                    {
                        spaPackageData.ServerVariables.AddUnique(variable.Identity);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the forms tied to the filter's categories, then rebuilds packageItem.ItemIds from
        /// every form in spaPackageData, including any recorded before this call. The form walk
        /// only runs when ShowFormAssociations is set and at least one form id exists.
        /// </summary>
        private void GetFormIdentitiesAndAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, Model.Resources.ResourceIdentity resourceIdentity, StringCollection associationsRead, PackageArtifactFilter packageArtifactFilter, ItemAssociationsOptions itemAssociations)
        {
            spaPackageData.Forms.AddUniqueRange(GetFormIdentitiesForCategories(packageArtifactFilter));
            packageItem.ItemIds = new StringCollection();

            foreach (FormIdentity formIdentity in spaPackageData.Forms)
            {
                packageItem.ItemIds.AddUniqueString(formIdentity.Id);
            }
            if (itemAssociations.ShowFormAssociations && packageItem.ItemIds.Count > 0)
            {
                // The whole Forms collection is handed over through the named forms argument.
                GetFormAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, itemAssociations, forms: spaPackageData.Forms);
            }
        }
        /// <summary>
        /// Works like the form version for form templates: it records the category templates,
        /// rebuilds ItemIds from every recorded template, and calls GetFormAssociations with
        /// isFormTemplate set.
        /// </summary>
        private void GetFormTemplateIdentitiesAndAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, Model.Resources.ResourceIdentity resourceIdentity, StringCollection associationsRead, PackageArtifactFilter packageArtifactFilter, ItemAssociationsOptions itemAssociations)
        {
            FormReader reader = new FormReader();
            spaPackageData.FormTemplates.AddUniqueRange(reader.GetFormTemplateIdentitiesForCategories(packageArtifactFilter));
            packageItem.ItemIds = new StringCollection();
            foreach (FormTemplateIdentity identity in spaPackageData.FormTemplates)
            {
                packageItem.ItemIds.AddUniqueString(identity.Id);
            }
            if (itemAssociations.ShowFormAssociations && packageItem.ItemIds.Count > 0)
            {
                GetFormAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, itemAssociations, formTemplates: spaPackageData.FormTemplates, isFormTemplate: true);
            }
        }
        /// <summary>
        /// Reads the form identities matching the filter through a new FormReader.
        /// </summary>
        private FormIdentityCollection GetFormIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            FormReader reader = new FormReader();

            return reader.GetFormIdentitiesForCategories(packageArtifactFilter);
        }

        /// <summary>
        /// Finds the business rules tied to the filter's categories. With ShowProcessAssociations
        /// set, they go through GetBusinessRuleAssociations, which records them and walks their
        /// processes; otherwise they are only added to BusinessRules. A null or empty result
        /// changes nothing, and packageItem.ItemIds keeps its earlier list.
        /// </summary>
        private void GetBusinessRuleIdentitiesAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, Model.Resources.ResourceIdentity resourceIdentity, StringCollection associationsRead, PackageArtifactFilter packageArtifactFilter, ItemAssociationsOptions itemAssociations)
        {
            BusinessRuleIdentityCollection businessRuleIdentities = this.GetBusinessRuleIdentitiesForCategories(packageArtifactFilter);

            if (businessRuleIdentities != null && businessRuleIdentities.Count > 0)
            {
                // The rule ids replace the list left in packageItem by the process step.
                packageItem.ItemIds = new StringCollection();
                foreach (BusinessRuleIdentity businessRuleIdentity in businessRuleIdentities)
                {
                    packageItem.ItemIds.AddUniqueString(businessRuleIdentity.Id);
                }

                if (itemAssociations.ShowProcessAssociations && packageItem.ItemIds.Count > 0)
                {
                    this.GetBusinessRuleAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, itemAssociations);
                }
                else
                {
                    spaPackageData.BusinessRules.AddUniqueRange(businessRuleIdentities);
                }
            }
        }

        /// <summary>
        /// Gets Custom Service Identities for categories and gets its associations
        /// </summary>
        private void GetCustomServiceIdentitiesAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, Model.Resources.ResourceIdentity resourceIdentity, StringCollection associationsRead, PackageArtifactFilter packageArtifactFilter, ItemAssociationsOptions itemAssociations)
        {
            // Same pattern as for business rules: with ShowProcessAssociations set, the services
            // are recorded and walked as processes through GetCustomServiceAssociations; otherwise
            // only their identities are added.
            CustomServiceIdentityCollection customServiceIdentities = this.GetCustomServiceIdentitiesForCategories(packageArtifactFilter);

            if (customServiceIdentities != null && customServiceIdentities.Count > 0)
            {
                packageItem.ItemIds = new StringCollection();
                foreach (CustomServiceIdentity customServiceIdentity in customServiceIdentities)
                {
                    packageItem.ItemIds.AddUniqueString(customServiceIdentity.Id);
                }

                if (itemAssociations.ShowProcessAssociations && packageItem.ItemIds.Count > 0)
                {
                    this.GetCustomServiceAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, itemAssociations);
                }
                else
                {
                    // Without the walk, the service groups of these services are not recorded
                    // here; groups for the categories come from
                    // GetCustomServiceGroupIdentitiesForCategories.
                    spaPackageData.CustomServiceIdentities.AddUniqueRange(customServiceIdentities);
                }
            }
        }

        /// <summary>
        /// Adds the custom service group identities that ProcessReader finds for the filter's
        /// categories, keeping one entry each.
        /// </summary>
        private void GetCustomServiceGroupIdentitiesForCategories(ref SpaPackageData spaPackageData, PackageArtifactFilter packageArtifactFilter)
        {
            ProcessReader reader = new ProcessReader();
            spaPackageData.CustomServiceGroupIdentities.AddUniqueRange(reader.GetCustomServiceGroupIdentitiesForCategories(packageArtifactFilter));
        }
        /// <summary>
        /// Thin wrapper over ProcessReader for the filter's custom service identities.
        /// </summary>
        private CustomServiceIdentityCollection GetCustomServiceIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ProcessReader reader = new ProcessReader();

            // Now find the custom services related to these categories
            return reader.GetCustomServiceIdentitiesForCategories(packageArtifactFilter);
        }
        /// <summary>
        /// Thin wrapper over ProcessReader for the filter's business rule identities.
        /// </summary>
        private BusinessRuleIdentityCollection GetBusinessRuleIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ProcessReader reader = new ProcessReader();

            // Now find the buiness rules related to these categories
            return reader.GetBusinessRuleIdentitiesForCategories(packageArtifactFilter);
        }
        /// <summary>
        /// Adds the category processes, then rebuilds ItemIds from every process in spaPackageData,
        /// so processes recorded before this call are passed to GetProcessAssociations again
        /// together with the new ones.
        /// </summary>
        private void GetProcessIdentitiesAndAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, Model.Resources.ResourceIdentity resourceIdentity, StringCollection associationsRead, PackageArtifactFilter packageArtifactFilter, ItemAssociationsOptions itemAssociations)
        {
            spaPackageData.Processes.AddUniqueRange(GetProcessesForCategories(packageArtifactFilter));
            packageItem.ItemIds = new StringCollection();

            foreach (ProcessIdentity identity in spaPackageData.Processes)
            {
                packageItem.ItemIds.AddUniqueString(identity.Id);
            }

            if (itemAssociations.ShowProcessAssociations && packageItem.ItemIds.Count > 0)
            {
                GetProcessAssociations(spaPackageData, packageItem, resourceIdentity, associationsRead, itemAssociations, false);
            }
        }
        private ProcessIdentityCollection GetProcessesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ProcessReader reader = new ProcessReader();

            // Passes null as the second argument to the reader.
            return reader.GetProcessIdentitiesForCategories(packageArtifactFilter, null);
        }
        #endregion
 
        #region PopulateSystemComparisionDataModel

        /// <summary>
        /// Rebuilds identities from the left package's data models, reads each one from this
        /// system, and hands the models read to BuildDataModels.
        /// </summary>
        private void PopulateSystemComparisionDataModels(SpaPackageImportExportData leftSpaPackageImportExportData, SpaPackageComparisonSummary comparisonSummary)
        {
            DataModelIdentityCollection identities = new DataModelIdentityCollection();

            foreach (ImportExportPackageSummary<DataModelIdentity> item in leftSpaPackageImportExportData.DataModels)
            {
                // Id, Name and Version are copied so each model is read at the exact version held
                // in the package.
                identities.Add(new DataModelIdentity {
                    Id = item.Identity.Id,
                    Name = item.Identity.Name,
                    Version = item.Identity.Version
                });
            }

            DataModelReader reader = new DataModelReader();
            DataModelCollection dataModels = new DataModelCollection();
            try
            {
                // The try wraps the whole loop, so a ProvidedDataModelsNotFound error ends it: for
                // A, B and C with B missing, dataModels holds only A and BuildDataModels still
                // runs.
                foreach (DataModelIdentity identity in identities)
                {
                    Model.Server.DataModel dataModel = reader.GetDataModel(identity);
                    dataModels.AddUnique(dataModel);
                }
            }
            catch (UserException ex)
            {
                // Any other UserException is rethrown with its original stack, and BuildDataModels
                // is not reached.
                if (ex.ErrorCode != ErrorCode.ProvidedDataModelsNotFound) throw;
            }

            this.BuildDataModels(leftSpaPackageImportExportData, comparisonSummary, dataModels);
        }
        #endregion

        #region PopulateSystemComparisionCurrencyCodes
        /// <summary>
        /// Loads every currency code on this system, not only those in the left package, and passes
        /// them with the package data to BuildCurrencyCodes.
        /// </summary>
        private void PopulateSystemComparisionCurrencyCodes(SpaPackageImportExportData leftSpaPackageImportExportData, SpaPackageComparisonSummary comparisonSummary)
        {
            ServerReader reader = new ServerReader();
            // This empty collection is replaced by the reader's result when the read succeeds.
            CurrencyCodeCollection currencyCodes = new CurrencyCodeCollection();

            try
            {
                currencyCodes = reader.GetCurrencyCodes();
            }
            catch (Exception ex)
            {
                // Any exception from the read is turned into a fault and thrown, so
                // BuildCurrencyCodes runs only after a successful read.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            this.BuildCurrencyCodes(leftSpaPackageImportExportData, comparisonSummary, currencyCodes);
        }
        #endregion

        #region PopulateSystemComparisionFolderTypes
        /// <summary>
        /// Reads this system's folder type for each folder in the left package and passes those
        /// found to BuildFolderTypes.
        /// </summary>
        private void PopulateSystemComparisionFolderTypes(SpaPackageImportExportData leftSpaPackageImportExportData, SpaPackageComparisonSummary comparisonSummary)
        {
            FolderTypeIdentityCollection identities = new FolderTypeIdentityCollection();

            foreach (ImportExportPackageSummary<FolderTypeIdentity> item in leftSpaPackageImportExportData.Folders)
            {
                // Every identity gets Version -1 instead of a version from the package.
                identities.Add(new FolderTypeIdentity
                {
                    Id = item.Identity.Id,
                    Name = item.Identity.Name,
                    Version = -1
                });
            }

            CaptureConfigurationReader reader = new CaptureConfigurationReader();
            FolderTypeCollection folders = new FolderTypeCollection();

            try
            {                
                // As with data models, a FolderTypeNotFound error ends the loop, and only the
                // folder types read before it are compared.
                foreach (FolderTypeIdentity identity in identities)
                {
                    FolderType folderType = reader.GetFolderType(identity);                    
                    // AddUniqueFolderType keeps one entry per folder type, so a folder listed
                    // twice in the package is compared once.
                    folders.AddUniqueFolderType(folderType);
                }
            }
            catch (UserException ex)
            {
                if (ex.ErrorCode != ErrorCode.FolderTypeNotFound) throw;
            }
            
            this.BuildFolderTypes(leftSpaPackageImportExportData, comparisonSummary, folders);
        }
        #endregion
    }
}
