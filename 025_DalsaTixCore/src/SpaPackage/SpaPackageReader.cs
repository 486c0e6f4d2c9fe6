/*
 * Reads SPA packages and their related records through the package repository, and refreshes the
 * artifact lists inside a package's data against what the server currently holds. Each
 * repository-backed method opens a scope with TransactionScopeOption.Suppress, calls one
 * repository method, completes the scope and returns the result. GetPackage also resolves the last
 * modifier's name and passes the package data to PopulateUpdatedData. That method runs a fixed
 * sequence of Populate methods: each collects the ids of one artifact list, asks a reader for the
 * current items and, when any come back, replaces the list with their identities. The Populate
 * methods share state only through the SpaPackageData they mutate, so their order matters where
 * one list feeds another.
 */
using DalsaTix.Common.Database;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Checklists;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Server;
using DalsaTix.Core.Resource;
using DalsaTix.Core.WorkQueueDefinitions;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Common.ErrorHandling;
using ErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Processes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Transactions;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Forms;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Personas;
using DalsaTix.Core.Queries;
using DalsaTix.Core.DataModel;
using DalsaTix.Core;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>
    /// Declares no fields. Every method creates its repository and reader objects when it needs
    /// them, so an instance carries no state from one call to the next and the same instance can
    /// serve any sequence of calls.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required to update the package Data with latest Data")]
    public class SpaPackageReader
    {

        /// <summary> 
        /// Gets the SPP package.
        /// </summary>
        /// <param name="packageIdentity">The package identity.</param>
        /// <param name="returnErrorList">If set to true, profile errors are collected in the error list instead of thrown.</param>
        /// <returns>spp package</returns>
        #region GetPackage
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "using it fo now")]
        public DalsaTix.Core.Model.SpaPackages.SpaPackage GetPackage(SpaPackageIdentity packageIdentity, bool returnErrorList = false)
        {
            var package = new DalsaTix.Core.Model.SpaPackages.SpaPackage();
            // Requests a scope with TransactionScopeOption.Suppress. The repository read and every
            // reader call made from PopulateUpdatedData below therefore run outside any ambient
            // transaction the caller may have open.
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {

                package = RepositoryFactory.CreateSpaPackageRepository().GetPackage(packageIdentity);

                //check if the resource exists
                var resourceReader = new ResourceReader();
                // The name is refreshed only when the package records a modifier with a non-empty
                // id. Otherwise LastModifiedResource is returned exactly as the repository filled
                // it.
                if (package.LastModifiedResource != null && !String.IsNullOrEmpty(package.LastModifiedResource.Id))
                {
                    // Existence is checked before the name lookup. A modifier whose resource no
                    // longer exists gets the fixed name Unknown instead of a lookup by an id that
                    // matches nothing.
                    bool result = resourceReader.CheckIfResourceExists(package.LastModifiedResource);
                    if (result)
                    {
                        package.LastModifiedResource.Name = resourceReader.GetResourceNameUsingId(package.LastModifiedResource.Id);
                    }
                    else
                    {
                        package.LastModifiedResource.Name = "Unknown";
                    }
                }
                package.Data = this.PopulateUpdatedData(package.Data, returnErrorList);

                // Complete is reached only when every step above succeeded. An exception from the
                // repository, the resource reader or any Populate step leaves the using block
                // without completing and propagates to the caller, and no partly refreshed package
                // is returned.
                scope.Complete();
            }
            // When Data is not null, the returned package carries the refreshed Data. If
            // returnErrorList was true, failures from the scan and document conversion profile
            // lookups are recorded in Data.ErrorList instead of being thrown.
            return package;
        }
        #endregion
        /// <summary>
        /// Determines whether the package name exist or not
        /// </summary>
        /// <param name="spaPackageIdentity">The package identity.</param>
        /// <returns>true/false</returns>
        #region DoesPackageExist
        public bool DoesPackageExist(SpaPackageIdentity spaPackageIdentity)
        {
            // Validation runs before the scope is opened, so a null identity throws without
            // reaching the repository.
            ArgumentValidator.ValidateForNotNull("spaPackageIdentity", spaPackageIdentity);

            var isPackageExist = false;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The answer comes straight from the repository. This reader adds no checks or
                // fallbacks of its own, so a repository exception propagates and the method
                // returns nothing.
                isPackageExist = RepositoryFactory.CreateSpaPackageRepository().DoesPackageExist(spaPackageIdentity);
                scope.Complete();
            }
            return isPackageExist;
        }
        #endregion
        /// <summary>
        /// Gets the SPP package Summary.
        /// </summary>
        /// <param name="packageIdentity">The package identity.</param>
        /// <returns>spp package summary</returns>
        #region GetPackageSummary
        public SpaPackageSummary GetPackageSummary(SpaPackageIdentity packageIdentity)
        {
            var packageSummary = new SpaPackageSummary();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Uses the same suppress, read and complete pattern as the other lookups. The
                // identity is passed on without validation, and the summary is whatever the
                // repository returns, replacing the empty one created above.
                packageSummary = RepositoryFactory.CreateSpaPackageRepository().GetPackageSummary(packageIdentity);
                scope.Complete();
            }
            return packageSummary;
        }
        #endregion
        /// <summary>
        /// Gets the Package Summaries.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="filter">The package filter.</param>
        /// <returns>A PackageSummaryCollection with the matching summaries.</returns>
        #region GetPackages
        public SpaPackageSummaryCollection GetPackages(ResourceIdentity resourceIdentity, PackageFilter filter)
        {
            var packageSummaries = new SpaPackageSummaryCollection();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The resource identity and the filter go to the repository unchanged. Matching
                // and filtering of the summaries happen entirely there.
                packageSummaries = RepositoryFactory.CreateSpaPackageRepository().GetPackages(resourceIdentity, filter);
                scope.Complete();
            }
            return packageSummaries;
        }
        #endregion
        /// <summary>
        /// Gets the SPP package version.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="packageId">The package id.</param>
        /// <returns>spp package version</returns>
        #region GetSpaPackageVersions
        public SpaPackageVersionCollection GetSpaPackageVersions(string resourceId, string packageId)
        {
            // Both ids must be non-null and non-empty. These checks run before any scope is
            // created, so bad input throws at once.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("packageId", packageId);
            // A normal return carries whatever the repository returned. If the repository call
            // throws, the exception leaves the method and this null is never returned.
            SpaPackageVersionCollection packageVersion = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {

                packageVersion = RepositoryFactory.CreateSpaPackageRepository().GetSpaPackageVersions(resourceId, packageId);
                scope.Complete();
            }
            return packageVersion;
        }
        #endregion
        /// <summary>
        /// Determines whether the package is locked by.
        /// </summary>
        /// <param name="packageIdentity">The package identity.</param>
        #region IsPackageLocked
        public ResourceIdentity IsPackageLocked(SpaPackageIdentity packageIdentity)
        {
            // The identity and its Id are both required before the repository is asked. A null
            // identity or an empty Id throws through ArgumentValidator before any scope is opened.
            ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("packageIdentity", packageIdentity.Id);
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The result is a resource identity, not a flag. The method returns whatever
                // ResourceIdentity the repository reports for the package, replacing the empty one
                // created above.
                resourceIdentity = RepositoryFactory.CreateSpaPackageRepository().IsPackageLocked(packageIdentity);
                scope.Complete();
            }

            return resourceIdentity;
        }
        #endregion

        #region GetPackagesByIdentities
        public SpaPackageSummaryCollection GetPackagesByIdentities(StringCollection packageIdentities)
        {
            var packageSummaries = new SpaPackageSummaryCollection();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository takes a System.Collections.Specialized.StringCollection. The
                // incoming list is therefore copied into one through ToArray and AddRange, which
                // keeps the order of the ids.
                var identities = new System.Collections.Specialized.StringCollection();
                identities.AddRange(packageIdentities.ToArray());
                packageSummaries = RepositoryFactory.CreateSpaPackageRepository().GetPackagesByIdentities(identities);
                scope.Complete();
            }
            return packageSummaries;
        }
        #endregion


        #region GetDetailsFromPackage
        public Dictionary<string, string> GetDetailsFromPackage(Stream package, string folderName)
        {
            // Reads the package's file at the given path (or each file under that folder) into a
            // path-to-content dictionary. The stream is passed as is, so its position and disposal
            // stay with the caller.
            return new PackageHelper().ExtractFileToStringCollection(package, folderName);
        }
        #endregion

        #region GetImagesFromPackage
        public Dictionary<string, string> GetImagesFromPackage(Stream package)
        {
            PackageHelper packageHelper = new PackageHelper();
            // Images are read from the package folder named Images. This uses
            // ExtractPackageToStringCollection, a different PackageHelper method from the one
            // GetDetailsFromPackage uses, and the stream is passed through as the caller gave it.
            string imageFolder = "Images";
            return packageHelper.ExtractPackageToStringCollection(package, imageFolder);
        }
        #endregion

        #region GetPackageImportOptions
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToDateTime(System.Object,System.IFormatProvider)", Justification = "testing")]
        public SpaPackageImportOptions GetPackageImportOptions(string id)
        {
            SpaPackageImportOptions importOptions = new SpaPackageImportOptions();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Import options come from the repository. The loop below only rewrites the values
                // of DateTime server variables and leaves every other option as it was read.
                importOptions = RepositoryFactory.CreateSpaPackageRepository().GetPackageImportOptions(id);
                scope.Complete();
            }

            // Holds the position of the current item in ServerVariablesCollection. It is advanced
            // for every item, including skipped ones, so the indexer used below always addresses
            // the item the foreach is on.
            int i = 0;

            foreach (SpaPackageItemImportOptions<Variable> variable in importOptions.ServerVariablesCollection)
            {
                // Only variables whose value type is DateTime are considered, and all others pass
                // through unchanged. Within those, only the variable types tested on the next line
                // are converted.
                if (variable.Identity.TypeOfValue == VariableType.DateTime)
                {
                    // The non-empty check guards both the system default and the 32763 branches,
                    // so an empty value is never passed to Convert.ToDateTime.
                    if ((variable.Identity.VariableType == VariableType.SystemDefaultVariable || (int)variable.Identity.VariableType == 32763) && !string.IsNullOrEmpty(Convert.ToString(variable.Identity.Value, CultureInfo.InvariantCulture)))
                    {
                        // Characters above code 127 are dropped before parsing. Non-ASCII marks
                        // that some culture formats insert into date text, such as direction
                        // marks, therefore never reach Convert.ToDateTime, while the ASCII digits
                        // and separators are kept.
                        string tempData = new string(variable.Identity.Value.ToString().Where(c => c <= 127).ToArray());
                        // The cleaned text is parsed with the current culture, so day and month
                        // order follow the server's culture settings. Text that does not parse
                        // throws a FormatException, and nothing in this method catches it.
                        DateTime dt = Convert.ToDateTime(tempData, CultureInfo.CurrentCulture);
                        // ToUniversalTime treats a value of Unspecified kind as local time. For
                        // example, 10:00 parsed on a server at UTC+2 becomes 08:00.
                        dt = dt.ToUniversalTime();
                        // The round-trip "o" format writes the UTC value as ISO 8601 text ending
                        // in Z. That text is parsed back with the invariant culture, so the second
                        // parse does not depend on the server's culture.
                        string utcdateTime = dt.ToString("o", CultureInfo.InvariantCulture);
                        DateTime updatedDate = Convert.ToDateTime(utcdateTime, CultureInfo.InvariantCulture);

                        // The converted value is stored through the collection indexer, on the
                        // item at position i.
                        importOptions.ServerVariablesCollection[i].Identity.Value = updatedDate;
                    }
                }

                i = i + 1;
            }
            return importOptions;
        }
        #endregion

        #region PopulateUpdatedData
        /// <summary>
        /// Populates the updated data.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Package Data</returns>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        public SpaPackageData PopulateUpdatedData(SpaPackageData packageData, bool returnErrorList)
        {
            // Null package data is returned as null, and no lookups are made.
            if (packageData != null)
            {
                // Every step below mutates packageData in place. An exception from any step stops
                // the remaining steps and propagates to the caller, so later lists are left as the
                // repository stored them.
                this.PopulateResourceData(packageData);
                this.PopulateProcessData(packageData);
                this.PopulateBusinessRules(packageData);
                this.PopulateCustomServices(packageData);
                // This call must follow PopulateCustomServices. When the package lists no service
                // groups, the group ids are taken from CustomServiceIdentities, which by then
                // holds the refreshed service identities.
                this.PopulateCustomServiceGroups(packageData);
                this.PopulateWorkAllocationRulesData(packageData);
                this.PopulateAssetData(packageData);
                // PopulateFormData, PopulateFormTemplateData and PopulateClassificationGroups
                // throw on null data. The null check above means they always receive a value here.
                this.PopulateFormData(packageData);
                this.PopulateFormTemplateData(packageData);
                this.PopulateNavigationData(packageData);
                this.PopulateSiteData(packageData);
                this.PopulateThemeData(packageData);
                this.PopulateLookupData(packageData);
                this.PopulateEntityData(packageData);
                this.PopulateWorkTypesData(packageData);
                this.PopulateChecklistData(packageData);
                // This call runs after PopulateBusinessRules. Business rules it adds for
                // business-rule formatters are appended to the already refreshed list and are not
                // looked up again in this pass.
                this.PopulateFormattersData(packageData);
                this.PopulateEventsData(packageData);
                this.PopulateAlertsData(packageData);
                this.PopulateTargetsData(packageData);
                this.PopulateCategoryData(packageData);
                this.PopulateJobSchedulesData(packageData);
                this.PopulateRegularExpressionsData(packageData);
                this.PopulatePersonaData(packageData);
                this.PopulateQueryData(packageData);
                this.PopulateFolders(packageData);
                this.PopulateClassificationGroups(packageData);
                this.PopulateExtractionGroups(packageData);
                // returnErrorList reaches only the scan profile step and the document conversion
                // profile step. Only these two can record a UserException in ErrorList instead of
                // throwing it.
                this.PopulateScanVrsProfiles(packageData, returnErrorList);
                this.PopulatePdfGenerationProfiles(packageData);
                this.PopulateSeparationProfiles(packageData);
                this.PopulateDocConversionProfiles(packageData, returnErrorList);
                this.PopulateDataModels(packageData);
            }
            return packageData;
        }

        /// <summary>
        /// Replaces the resource identities with the collection GetResourceNamesUsingIds returns
        /// for the same list. If that call returns null or an empty collection, the original
        /// identities are kept unchanged. Null data or an empty list does nothing.
        /// </summary>
        public void PopulateResourceData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Resources != null && spaPackageData.Resources.Count > 0)
            {

                ResourceIdentityCollection resourceIdentitiesNames = new ResourceIdentityCollection();
                ResourceReader resource = new ResourceReader();
                if (spaPackageData.Resources != null && spaPackageData.Resources.Count > 0)
                {
                    resourceIdentitiesNames = resource.GetResourceNamesUsingIds(spaPackageData.Resources);
                    if (resourceIdentitiesNames != null && resourceIdentitiesNames.Count > 0)
                    {
                        spaPackageData.Resources = new ResourceIdentityCollection();
                        spaPackageData.Resources = resourceIdentitiesNames;
                    }
                }
            }



        }

        /// <summary>
        /// Rebuilds Processes from the process summaries returned for the listed ids, keeping only
        /// the Identity of each summary. Processes the reader does not return drop out of the list.
        /// If it returns none, the original list stays as it was.
        /// </summary>
        public void PopulateProcessData(SpaPackageData packageData)
        {
            if (packageData != null)
            {
                StringCollection processIds = new StringCollection();
                if (packageData.Processes != null && packageData.Processes.Count > 0)
                {
                    // The ids are collected with AddUniqueRange. A null or empty Processes list
                    // leaves processIds empty and skips the lookup entirely.
                    processIds.AddUniqueRange(packageData.Processes.Select(x => x.Id));
                }
                if (processIds.Count > 0)
                {
                    ProcessReader process = new ProcessReader();
                    ProcessSummaryCollection processSummaryCollection = process.GetProcesses(processIds, true);
                    if (processSummaryCollection != null && processSummaryCollection.Count > 0)
                    {
                        packageData.Processes = new ProcessIdentityCollection();
                        foreach (ProcessSummary summary in processSummaryCollection)
                        {
                            packageData.Processes.Add(summary.Identity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up every listed business rule in one ServerReader call. The list is then replaced
        /// with the identities of the rules returned, in the order the reader returns them. A null
        /// or empty result keeps the old list.
        /// </summary>
        public void PopulateBusinessRules(SpaPackageData packageData)
        {
            if (packageData != null)
            {
                StringCollection businessRulesIds = new StringCollection();
                if (packageData.BusinessRules != null && packageData.BusinessRules.Count > 0)
                {
                    businessRulesIds.AddUniqueRange(packageData.BusinessRules.Select(x => x.Id));
                }
                if (businessRulesIds.Count > 0)
                {
                    ServerReader server = new ServerReader();
                    BusinessRuleIdentityCollection businessRules = new BusinessRuleIdentityCollection();
                    BusinessRuleCollection businessRuleCollection = server.GetBusinessRuleByIdentities(businessRulesIds);
                    if (businessRuleCollection != null && businessRuleCollection.Count > 0)
                    {
                        foreach (BusinessRule businessRuleCollections in businessRuleCollection)
                        {
                            businessRules.Add(businessRuleCollections.Identity);
                        }
                        packageData.BusinessRules = businessRules;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes custom service identities with one batch call to CustomActivityTypeReader.
        /// Services the reader does not return are dropped, unless none at all are returned, in
        /// which case the listed identities remain.
        /// </summary>
        public void PopulateCustomServices(SpaPackageData packageData)
        {
            if (packageData != null)
            {
                StringCollection customActivityTypesIds = new StringCollection();
                if (packageData.CustomServiceIdentities != null && packageData.CustomServiceIdentities.Count > 0)
                {
                    customActivityTypesIds.AddUniqueRange(packageData.CustomServiceIdentities.Select(x => x.Id));
                }
                if (customActivityTypesIds.Count > 0)
                {
                    CustomActivityTypeReader server = new CustomActivityTypeReader();
                    CustomServiceIdentityCollection customServiceIdentities = new CustomServiceIdentityCollection();
                    CustomServiceCollection customActivityTypeCollection = server.GetCustomServicesByIdentities(customActivityTypesIds);
                    if (customActivityTypeCollection != null && customActivityTypeCollection.Count > 0)
                    {
                        foreach (CustomService customActivityTypeCollections in customActivityTypeCollection)
                        {
                            customServiceIdentities.Add(customActivityTypeCollections.Identity);
                        }
                        packageData.CustomServiceIdentities = customServiceIdentities;
                    }
                }
            }
        }
        
        /// <summary>
        /// Refreshes custom service group identities. If the package lists groups, their ids are
        /// used. Otherwise each listed custom service contributes the id of its Group, so a package
        /// that named only services ends up with those services' groups written into
        /// CustomServiceGroupIdentities.
        /// </summary>
        public void PopulateCustomServiceGroups(SpaPackageData packageData)
        {
            if (packageData != null)
            {
                StringCollection customActivityTypesIds = new StringCollection();
                if (packageData.CustomServiceGroupIdentities != null && packageData.CustomServiceGroupIdentities.Count > 0)
                {
                    customActivityTypesIds.AddUniqueRange(packageData.CustomServiceGroupIdentities.Select(x => x.Id));
                }
                else if (packageData.CustomServiceIdentities != null && packageData.CustomServiceIdentities.Count > 0)
                {
                    foreach (CustomServiceIdentity customServiceIdentity in packageData.CustomServiceIdentities)
                    {
                        // This branch uses Add rather than AddUniqueRange. Repeated group ids,
                        // such as two services in the same group, are passed to the reader exactly
                        // as collected.
                        customActivityTypesIds.Add(customServiceIdentity.Group.Id);
                    }
                }
                    if (customActivityTypesIds.Count > 0)
                {
                    CustomActivityTypeReader server = new CustomActivityTypeReader();
                    CustomServiceGroupIdentityCollection customServiceGroupIdentities = new CustomServiceGroupIdentityCollection();
                    CustomServiceGroupCollection customActivityTypeCollection = server.GetCustomServiceGroupsByIdentities(customActivityTypesIds);
                    if (customActivityTypeCollection != null && customActivityTypeCollection.Count > 0)
                    {
                        foreach (CustomServiceGroup customServiceGroup in customActivityTypeCollection)
                        {
                            customServiceGroupIdentities.Add(customServiceGroup.Identity);
                        }
                        packageData.CustomServiceGroupIdentities = customServiceGroupIdentities;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes work allocation rules by copying only the Id and Name of each returned rule's
        /// identity into a new WorkAllocationRuleIdentity. Any other fields of the returned
        /// identity are not carried into the package.
        /// </summary>
        public void PopulateWorkAllocationRulesData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.WorkAllocationRules != null && spaPackageData.WorkAllocationRules.Count > 0)
            {
                ServerReader server = new ServerReader();
                StringCollection ids = new StringCollection();
                // Ids are added with AddRange, not AddUniqueRange as in the other Populate
                // methods. Duplicate rule ids therefore reach GetWorkAllocationRules as listed.
                ids.AddRange(spaPackageData.WorkAllocationRules.Select(a => a.Id));

                if (ids.Count > 0)
                {
                    var workAllocationRuleEntityCollection = server.GetWorkAllocationRules(ids);
                    if (workAllocationRuleEntityCollection != null && workAllocationRuleEntityCollection.Count > 0)
                    {
                        spaPackageData.WorkAllocationRules = new WorkAllocationRuleIdentityCollection();
                        foreach (var w in workAllocationRuleEntityCollection)
                        {
                            WorkAllocationRuleIdentity workAllocationRuleIdentity = new WorkAllocationRuleIdentity();
                            workAllocationRuleIdentity.Id = w.Identity.Id;
                            workAllocationRuleIdentity.Name = w.Identity.Name;
                            spaPackageData.WorkAllocationRules.Add(workAllocationRuleIdentity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces Assets with the identities of the assets AssetReader returns for the listed
        /// ids. Ids with no matching asset drop out, unless no asset at all is returned, in which
        /// case the list is left as it was.
        /// </summary>
        public void PopulateAssetData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Assets != null && spaPackageData.Assets.Count > 0)
            {
                AssetReader assetReader = new AssetReader();
                StringCollection assetIdentities = new StringCollection();
                assetIdentities.AddUniqueRange(spaPackageData.Assets.Select(x => x.Id));

                if (assetIdentities.Count > 0)
                {
                    AssetCollection assetCollection = assetReader.GetAssetsByIdentities(assetIdentities);
                    if (assetCollection != null && assetCollection.Count > 0)
                    {
                        spaPackageData.Assets = new AssetIdentityCollection();
                        foreach (Asset asset in assetCollection)
                        {
                            AssetIdentity assetIdentity = new AssetIdentity();
                            assetIdentity = asset.Identity;
                            spaPackageData.Assets.Add(assetIdentity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike most sibling methods, this throws through ArgumentValidator on null data instead
        /// of returning quietly. Listed forms are replaced by the FormIdentity of each form that
        /// FormReader returns in one batch call.
        /// </summary>
        public void PopulateFormData(SpaPackageData spaPackageData)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageData", spaPackageData);
            if (spaPackageData.Forms != null && spaPackageData.Forms.Count > 0)
            {
                FormReader formReader = new FormReader();
                StringCollection formIdentities = new StringCollection();
                formIdentities.AddUniqueRange(spaPackageData.Forms.Select(x => x.Id));

                if (formIdentities.Count > 0)
                {
                    FormCollection formCollection = formReader.GetFormsByIdentities(formIdentities);
                    if (formCollection.Count > 0 && formCollection != null && formCollection.Count > 0)
                    {
                        spaPackageData.Forms = new FormIdentityCollection();
                        foreach (Form form in formCollection)
                        {
                            FormIdentity formIdentity = new FormIdentity();
                            formIdentity = form.FormIdentity;
                            spaPackageData.Forms.Add(formIdentity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same rules as PopulateFormData, applied to form templates. Null data throws,
        /// and a missing or empty list does nothing. The list is rebuilt from each returned
        /// template's Identity only if at least one template comes back.
        /// </summary>
        public void PopulateFormTemplateData(SpaPackageData spaPackageData)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageData", spaPackageData);
            if (spaPackageData.FormTemplates != null && spaPackageData.FormTemplates.Count > 0)
            {
                FormReader formReader = new FormReader();
                StringCollection formTemplateIdentities = new StringCollection();
                formTemplateIdentities.AddUniqueRange(spaPackageData.FormTemplates.Select(x => x.Id));

                if (formTemplateIdentities.Count > 0)
                {
                    FormTemplateCollection formTemplateCollection = formReader.GetFormTemplatesByIdentities(formTemplateIdentities);
                    if (formTemplateCollection.Count > 0 && formTemplateCollection != null && formTemplateCollection.Count > 0)
                    {
                        spaPackageData.FormTemplates = new FormTemplateIdentityCollection();
                        foreach (FormTemplate formTemplate in formTemplateCollection)
                        {
                            spaPackageData.FormTemplates.Add(formTemplate.Identity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves navigation menus through ServerReader in one call and rebuilds the list from
        /// the identities of the menus returned. Menus that are not found drop out only when at
        /// least one other menu is found.
        /// </summary>
        public void PopulateNavigationData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Navigations != null && spaPackageData.Navigations.Count > 0)
            {
                ServerReader server = new ServerReader();
                StringCollection navigationMenuIdentities = new StringCollection();
                navigationMenuIdentities.AddUniqueRange(spaPackageData.Navigations.Select(x => x.Id));

                if (navigationMenuIdentities.Count > 0)
                {
                    NavigationMenuCollection navigationMenuCollection = server.GetNavigationMenusByIdentities(navigationMenuIdentities);
                    if (navigationMenuCollection != null && navigationMenuCollection.Count > 0)
                    {
                        spaPackageData.Navigations = new NavigationMenuIdentityCollection();
                        foreach (NavigationMenu navigationMenu in navigationMenuCollection)
                        {
                            NavigationMenuIdentity navigationMenuIdentity = new NavigationMenuIdentity();
                            navigationMenuIdentity = navigationMenu.Identity;
                            spaPackageData.Navigations.Add(navigationMenuIdentity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves sites through FormReader.GetSitesByIdentities, and each returned site
        /// contributes its SiteIdentity. A null or empty result leaves Sites untouched.
        /// </summary>
        public void PopulateSiteData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Sites != null && spaPackageData.Sites.Count > 0)
            {
                FormReader formReader = new FormReader();
                StringCollection siteIdentities = new StringCollection();
                siteIdentities.AddUniqueRange(spaPackageData.Sites.Select(x => x.Id));

                if (siteIdentities.Count > 0)
                {
                    SiteCollection siteCollection = formReader.GetSitesByIdentities(siteIdentities);
                    if (siteCollection != null && siteCollection.Count > 0)
                    {
                        spaPackageData.Sites = new SiteIdentityCollection();
                        foreach (Site form in siteCollection)
                        {
                            SiteIdentity siteIdentity = new SiteIdentity();
                            siteIdentity = form.SiteIdentity;
                            spaPackageData.Sites.Add(siteIdentity);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Resolves themes through FormReader.GetThemes with the flag false, and each returned
        /// theme contributes its ThemeIdentity. Null data, a missing list or an empty result leaves
        /// Themes as it was.
        /// </summary>
        public void PopulateThemeData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Themes != null && spaPackageData.Themes.Count > 0)
            {
                StringCollection themeIdentities = new StringCollection();
                themeIdentities.AddUniqueRange(spaPackageData.Themes.Select(x => x.Id));

                FormReader formReader = new FormReader();
                if (themeIdentities.Count > 0)
                {
                    ThemeCollection themeCollection = formReader.GetThemes(themeIdentities, false);
                    if (themeCollection != null && themeCollection.Count > 0)
                    {
                        spaPackageData.Themes = new ThemeIdentityCollection();
                        foreach (Theme theme in themeCollection)
                        {
                            ThemeIdentity themeIdentity = new ThemeIdentity();
                            themeIdentity = theme.ThemeIdentity;
                            spaPackageData.Themes.Add(themeIdentity);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resolves lookups with ServerReader.GetLookupsByIdentities and replaces the list with the
        /// identity of each lookup returned. The list is replaced only if at least one lookup comes
        /// back.
        /// </summary>
        public void PopulateLookupData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Lookups != null && spaPackageData.Lookups.Count > 0)
            {
                ServerReader server = new ServerReader();
                StringCollection lookupIdentities = new StringCollection();
                lookupIdentities.AddUniqueRange(spaPackageData.Lookups.Select(x => x.Id));
                if (lookupIdentities.Count > 0)
                {
                    LookupCollection lookupCollection = server.GetLookupsByIdentities(lookupIdentities);
                    if (lookupCollection != null && lookupCollection.Count > 0)
                    {
                        spaPackageData.Lookups = new LookupIdentityCollection();
                        foreach (Lookup lookup in lookupCollection)
                        {
                            LookupIdentity lookupIdentitiesList = new LookupIdentity();
                            lookupIdentitiesList = lookup.Identity;
                            spaPackageData.Lookups.Add(lookupIdentitiesList);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Entity definitions are keyed by the ID property of each listed identity. They are
        /// resolved through ServerReader.GetEntityDefinitionsByIdentities, and the list is rebuilt
        /// from each returned definition's Identity.
        /// </summary>
        public void PopulateEntityData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Entities != null && spaPackageData.Entities.Count > 0)
            {

                StringCollection spaEntityDefinitionsIds = new StringCollection();
                ServerReader server = new ServerReader();
                spaEntityDefinitionsIds.AddUniqueRange(spaPackageData.Entities.Select(x => x.ID));

                if (spaEntityDefinitionsIds.Count > 0)
                {
                    SPPEntityDefinitionCollection spaEntityDefinitionCollection = server.GetEntityDefinitionsByIdentities(spaEntityDefinitionsIds);
                    if (spaEntityDefinitionCollection != null && spaEntityDefinitionCollection.Count > 0)
                    {
                        spaPackageData.Entities = new SPPEntityDefinitionIdentityCollection();
                        foreach (SPPEntityDefinition spaEntityDefinition in spaEntityDefinitionCollection)
                        {
                            SPPEntityDefinitionIdentity spaEntityDefinitionIdentity = new SPPEntityDefinitionIdentity();
                            spaEntityDefinitionIdentity = spaEntityDefinition.Identity;
                            spaPackageData.Entities.Add(spaEntityDefinitionIdentity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces DataModels with the identities that
        /// DataModelReader.GetLatestGlobalDataModelIdentities returns for the listed ids, adding
        /// them with AddUnique. The reader returns identities directly, so no full data model
        /// objects are loaded here.
        /// </summary>
        public void PopulateDataModels(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.DataModels != null && spaPackageData.DataModels.Count > 0)
            {
                DataModelReader dataModelDataAccess = new DataModelReader();
                StringCollection dataModelIdentities = new StringCollection();
                dataModelIdentities.AddUniqueRange(spaPackageData.DataModels.Select(dm => dm.Id));

                if (dataModelIdentities.Count > 0)
                {
                    DataModelIdentityCollection globalDataModels = dataModelDataAccess.GetLatestGlobalDataModelIdentities(dataModelIdentities);
                    if (globalDataModels != null && globalDataModels.Count > 0)
                    {
                        spaPackageData.DataModels = new DataModelIdentityCollection();
                        foreach (DataModelIdentity dataModelIdentity in globalDataModels)
                        {
                            spaPackageData.DataModels.AddUnique(dataModelIdentity);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Resolves work types through WorkQueueDefinitionReader.GetWorkQueueDefinitions and
        /// rebuilds WorkTypes from each returned definition's Identity. A null or empty result
        /// keeps the listed identities.
        /// </summary>
        public void PopulateWorkTypesData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.WorkTypes != null && spaPackageData.WorkTypes.Count > 0)
            {

                WorkQueueDefinitionReader workQueueDefinitionReader = new WorkQueueDefinitionReader();
                StringCollection workTypeIdentities = new StringCollection();
                workTypeIdentities.AddUniqueRange(spaPackageData.WorkTypes.Select(x => x.Id));

                if (workTypeIdentities.Count > 0)
                {
                    WorkQueueDefinitionCollection workQueueDefinitionCollection = workQueueDefinitionReader.GetWorkQueueDefinitions(workTypeIdentities);
                    if (workQueueDefinitionCollection != null && workQueueDefinitionCollection.Count > 0)
                    {
                        spaPackageData.WorkTypes = new WorkQueueDefinitionIdentityCollection();
                        foreach (WorkQueueDefinition worktype in workQueueDefinitionCollection)
                        {
                            WorkQueueDefinitionIdentity workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                            workQueueDefinitionIdentity = worktype.Identity;
                            spaPackageData.WorkTypes.Add(workQueueDefinitionIdentity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves checklist items in one ChecklistReader call and replaces ChecklistItems with
        /// the identities of the items returned. Nothing changes when the data is null, the list is
        /// empty or no item is found.
        /// </summary>
        public void PopulateChecklistData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.ChecklistItems != null && spaPackageData.ChecklistItems.Count > 0)
            {
                StringCollection checkListIdentities = new StringCollection();
                ChecklistReader checklistReader = new ChecklistReader();
                checkListIdentities.AddUniqueRange(spaPackageData.ChecklistItems.Select(x => x.Id));

                if (checkListIdentities.Count > 0)
                {
                    ChecklistItemCollection checklistItemCollection = checklistReader.GetChecklistItemsByIdentities(checkListIdentities);
                    if (checklistItemCollection != null && checklistItemCollection.Count > 0)
                    {
                        spaPackageData.ChecklistItems = new ChecklistItemIdentityCollection();
                        foreach (ChecklistItem checklistItem in checklistItemCollection)
                        {
                            ChecklistItemIdentity checklistItemIdentity = new ChecklistItemIdentity();
                            checklistItemIdentity = checklistItem.Identity;
                            spaPackageData.ChecklistItems.Add(checklistItemIdentity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves each listed formatter one at a time with ServerReader.GetFieldFormatter.
        /// Formatters that come back null, without an identity or with a blank identity Id are
        /// skipped. A business-rule formatter also pulls its business rule into BusinessRules, so
        /// the package keeps the rule a formatter depends on even when that rule was not listed.
        /// </summary>
        public void PopulateFormattersData(SpaPackageData packageData)
        {

            if (packageData != null)
            {
                if (packageData.Formatters != null && packageData.Formatters.Count > 0)
                {
                    StringCollection formatterIds = new StringCollection();
                    formatterIds.AddUniqueRange(packageData.Formatters.Select(x => x.Id));
                    ServerReader server = new ServerReader();
                    if (formatterIds.Count > 0)
                    {
                        FieldFormatterCollection formatters = new FieldFormatterCollection();
                        // Iterates the identities in the order they are listed. Unlike the batch
                        // lookups elsewhere in this class, this makes one server call per
                        // formatter identity.
                        foreach (FormatterIdentity formatterIdentity in packageData.Formatters)
                        {
                            FieldFormatter formatter = server.GetFieldFormatter(formatterIdentity);
                            if (formatter != null && formatter.Identity != null && !string.IsNullOrWhiteSpace(formatter.Identity.Id))
                            {
                                // The cast to BusinessRuleFormatter below depends on this type
                                // check. Formatters of any other type skip the business-rule
                                // handling entirely.
                                if (formatter.FormatterType == FieldFormatterType.BusinessRule)
                                {
                                    BusinessRuleIdentity businessRuleIdentity = ((BusinessRuleFormatter)formatter.Formatter).BusinessRule;
                                    // A missing business rules list is created before the lookup
                                    // when a formatter of business-rule type is present.
                                    if (packageData.BusinessRules == null)
                                    {
                                        packageData.BusinessRules = new BusinessRuleIdentityCollection();
                                    }
                                    // The rule is fetched and added only when no listed rule has
                                    // the same Id. A rule already present, whether refreshed or
                                    // not, is left as it is.
                                    if (packageData.BusinessRules.Find(x => x.Id == businessRuleIdentity.Id) == null)
                                    {
                                        BusinessRule businessRule = server.GetBusinessRule(((BusinessRuleFormatter)formatter.Formatter).BusinessRule);
                                        BusinessRuleIdentity identity = new BusinessRuleIdentity();
                                        identity = businessRule.Identity;
                                        packageData.BusinessRules.AddUnique(identity);
                                    }
                                }
                                formatters.AddUniqueFormatter(formatter);
                                if (formatters.Count > 0)
                                {
                                    packageData.Formatters = new FormatterIdentityCollection();
                                    foreach (FieldFormatter formattersItem in formatters)
                                    {
                                        FormatterIdentity formatterCompareIdentity = new FormatterIdentity();
                                        formatterCompareIdentity = formattersItem.Identity;
                                        packageData.Formatters.Add(formatterCompareIdentity);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Looks up event definitions in one BusinessEventReader call. There is no separate check
        /// on the collected id count, because the outer condition already requires a non-empty
        /// list.
        /// </summary>
        public void PopulateEventsData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Events != null && spaPackageData.Events.Count > 0)
            {
                StringCollection eventDefinitionIds = new StringCollection();
                eventDefinitionIds.AddUniqueRange(spaPackageData.Events.Select(a => a.Id));
                BusinessEventReader reader = new BusinessEventReader();

                EventDefinitionCollection definitions = reader.GetEventDefinitionsByIdentities(eventDefinitionIds);

                if (definitions != null && definitions.Count > 0)
                {
                    spaPackageData.Events = new EventDefinitionIdentityCollection();
                    foreach (EventDefinition definition in definitions)
                    {
                        EventDefinitionIdentity eventDefinitionIdentity = new EventDefinitionIdentity();
                        eventDefinitionIdentity = definition.Identity;
                        spaPackageData.Events.Add(eventDefinitionIdentity);
                    }
                }

            }
        }

        /// <summary>
        /// Alerts are resolved with BusinessEventReader.GetAlertsByIdentities. The list is replaced
        /// with each returned alert definition's Identity only when the reader returns at least
        /// one.
        /// </summary>
        public void PopulateAlertsData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Alerts != null && spaPackageData.Alerts.Count > 0)
            {
                StringCollection eventDefinitionIds = new StringCollection();
                eventDefinitionIds.AddUniqueRange(spaPackageData.Alerts.Select(a => a.Id));
                BusinessEventReader reader = new BusinessEventReader();

                AlertDefinitionCollection definitions = reader.GetAlertsByIdentities(eventDefinitionIds);

                if (definitions != null && definitions.Count > 0)
                {
                    spaPackageData.Alerts = new AlertDefinitionIdentityCollection();
                    foreach (AlertDefinition definition in definitions)
                    {
                        AlertDefinitionIdentity alertDefinitionIdentity = new AlertDefinitionIdentity();
                        alertDefinitionIdentity = definition.Identity;
                        spaPackageData.Alerts.Add(alertDefinitionIdentity);
                    }
                }

            }
        }

        /// <summary>
        /// Targets are resolved with BusinessEventReader.GetTargetDefinitions and rebuilt from the
        /// identities returned. Targets that are not found drop out only if some other target is
        /// found.
        /// </summary>
        public void PopulateTargetsData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Targets != null && spaPackageData.Targets.Count > 0)
            {
                StringCollection targetDefinitionIds = new StringCollection();
                targetDefinitionIds.AddUniqueRange(spaPackageData.Targets.Select(a => a.Id));
                BusinessEventReader reader = new BusinessEventReader();

                TargetDefinitionCollection definitions = reader.GetTargetDefinitions(targetDefinitionIds);

                if (definitions != null && definitions.Count > 0)
                {
                    spaPackageData.Targets = new TargetDefinitionIdentityCollection();
                    foreach (TargetDefinition definition in definitions)
                    {
                        TargetDefinitionIdentity targetDefinitionIdentity = new TargetDefinitionIdentity();
                        targetDefinitionIdentity = definition.Identity;
                        spaPackageData.Targets.Add(targetDefinitionIdentity);
                    }
                }

            }
        }
        /// <summary>
        /// Categories are resolved with CategoryReader.GetCategoriesByIdentities. Each returned
        /// category contributes its Identity, and a null or empty result keeps the original list.
        /// </summary>
        public void PopulateCategoryData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Categories != null && spaPackageData.Categories.Count > 0)
            {
                StringCollection categoryDefinitionIds = new StringCollection();
                categoryDefinitionIds.AddUniqueRange(spaPackageData.Categories.Select(a => a.Id));
                CategoryReader reader = new CategoryReader();

                CategoryCollection definitions = reader.GetCategoriesByIdentities(categoryDefinitionIds);

                if (definitions != null && definitions.Count > 0)
                {
                    spaPackageData.Categories = new CategoryIdentityCollection();
                    foreach (Category definition in definitions)
                    {
                        CategoryIdentity categoryIdentity = new CategoryIdentity();
                        categoryIdentity = definition.Identity;
                        spaPackageData.Categories.Add(categoryIdentity);
                    }
                }

            }
        }

        public void PopulateJobSchedulesData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.JobSchedules != null && spaPackageData.JobSchedules.Count > 0)
            {
                StringCollection jobSchedulesIds = new StringCollection();
                // ScheduleId is converted to text with the invariant culture, so the id strings
                // sent to the reader do not vary with the server's culture settings.
                jobSchedulesIds.AddUniqueRange(spaPackageData.JobSchedules.Select(a => a.ScheduleId.ToString(CultureInfo.InvariantCulture)));
                ServerReader reader = new ServerReader();

                // The returned schedules replace JobSchedules only when at least one comes back.
                // Schedules that are not found are dropped from a rebuilt list.
                JobScheduleCollection definitions = reader.GetScheduleDetailsByIdentities(jobSchedulesIds, true);
                if (definitions != null && definitions.Count > 0)
                {
                    spaPackageData.JobSchedules = new JobScheduleIdentityCollection();
                    foreach (JobSchedule definition in definitions)
                    {
                        JobScheduleIdentity jobSchedulesIdentity = new JobScheduleIdentity();
                        jobSchedulesIdentity = definition.Identity;
                        spaPackageData.JobSchedules.Add(jobSchedulesIdentity);
                    }
                }

            }
        }

        /// <summary>
        /// Regular expressions are resolved in one ServerReader.GetRegularExpressions call. The
        /// list is rebuilt from each returned expression's Identity, and nothing changes on an
        /// empty result.
        /// </summary>
        public void PopulateRegularExpressionsData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.RegularExpressions != null && spaPackageData.RegularExpressions.Count > 0)
            {
                StringCollection regularExpressionsIds = new StringCollection();
                regularExpressionsIds.AddUniqueRange(spaPackageData.RegularExpressions.Select(a => a.Id));
                ServerReader reader = new ServerReader();

                RegularExpressionCollection definitions = reader.GetRegularExpressions(regularExpressionsIds);
                if (definitions != null && definitions.Count > 0)
                {
                    spaPackageData.RegularExpressions = new RegularExpressionIdentityCollection();
                    foreach (RegularExpression definition in definitions)
                    {
                        RegularExpressionIdentity jobSchedulesIdentity = new RegularExpressionIdentity();
                        jobSchedulesIdentity = definition.Identity;
                        spaPackageData.RegularExpressions.Add(jobSchedulesIdentity);
                    }
                }

            }
        }

        /// <summary>
        /// Personas are resolved in one PersonaReader call. Each returned persona contributes its
        /// Identity to a new PersonaIdentityCollection, which replaces the old list only if it is
        /// non-empty.
        /// </summary>
        public void PopulatePersonaData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Personas != null && spaPackageData.Personas.Count > 0)
            {
                StringCollection personasIds = new StringCollection();
                personasIds.AddUniqueRange(spaPackageData.Personas.Select(a => a.Id));
                PersonaReader personaReader = new PersonaReader();

                PersonaCollection definitions = personaReader.GetPersonasByIdentities(personasIds);
                if (definitions != null && definitions.Count > 0)
                {
                    spaPackageData.Personas = new PersonaIdentityCollection();
                    foreach (Persona definition in definitions)
                    {
                        PersonaIdentity personaIdentity = new PersonaIdentity();
                        personaIdentity = definition.Identity;
                        spaPackageData.Personas.Add(personaIdentity);
                    }
                }

            }
        }
        /// <summary>
        /// Query ids come from each entry's nested Identity.Id. Because Queries is a
        /// QueryInfoCollection, each returned query contributes its QueryInfo rather than a bare
        /// identity.
        /// </summary>
        public void PopulateQueryData(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Queries != null && spaPackageData.Queries.Count > 0)
            {
                StringCollection personasIds = new StringCollection();
                personasIds.AddUniqueRange(spaPackageData.Queries.Select(a => a.Identity.Id));
                QueryReader queryReader = new QueryReader();

                QueryCollection definitions = queryReader.GetQueriesByIdentities(personasIds);
                if (definitions != null && definitions.Count > 0)
                {
                    spaPackageData.Queries = new QueryInfoCollection();
                    foreach (Query definition in definitions)
                    {
                        QueryInfo queryInfo = new QueryInfo();
                        queryInfo = definition.QueryInfo;
                        spaPackageData.Queries.Add(queryInfo);
                    }
                }

            }

        }
        /// <summary>
        /// Resolves each listed document group one at a time. For each group it reads the versions,
        /// sets the listed identity's Version to the highest, and loads the configuration for that
        /// version. A group that fails with a UserException is left out and the loop continues,
        /// while other exceptions propagate.
        /// </summary>
        public void PopulateExtractionGroups(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.ExtractionGroups != null && spaPackageData.ExtractionGroups.Count > 0)
            {
                CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                var documentGroupCollection = new DocumentGroupCollection();

                string failureErrorMessageIds = string.Empty;

                foreach (var identity in spaPackageData.ExtractionGroups)
                {
                    try
                    {
                        // Ids already loaded in this call are skipped, so a group listed twice is
                        // fetched only once. A group whose first fetch failed is tried again when
                        // it appears a second time.
                        bool isGroupExists = ((documentGroupCollection.Find(x => x.Identity.Id == identity.Id) != null));
                        if (!isGroupExists)
                        {
                            DocumentGroup documentGroup = null;
                            var versions = captureConfigurationReader.GetDocumentGroupVersions(identity);
                            // This writes the highest version into the identity object held in
                            // spaPackageData.ExtractionGroups, so the change stays on the package
                            // data even if the list is not rebuilt below. For example, versions 1,
                            // 2 and 4 set Version to 4 before the configuration is read.
                            identity.Version = versions.Max();
                            documentGroup = captureConfigurationReader.GetDocumentGroupConfiguration(identity);
                            if (documentGroup != null)
                            {
                                documentGroupCollection.Add(documentGroup);
                            }
                        }
                    }
                    catch (UserException errex)
                    {

                        // Every UserException lands in this catch and drops only the current
                        // group. The error code test does not affect which groups are kept.
                        if (errex.ErrorCode == ErrorCodes.DOCGROUP_DOES_NOT_EXIST)
                        {
                            failureErrorMessageIds = failureErrorMessageIds + " " + identity.Name + " , ";
                        }
                    }
                }



                // If no group could be loaded, ExtractionGroups keeps its original entries, which
                // still carry the versions set above. Otherwise it is rebuilt from the loaded
                // groups only.
                if (documentGroupCollection != null && documentGroupCollection.Count > 0)
                {


                    spaPackageData.ExtractionGroups = new DocumentGroupIdentityCollection();
                    foreach (var dg in documentGroupCollection)
                    {
                        DocumentGroupIdentity documentGroupIdentity = new DocumentGroupIdentity();
                        documentGroupIdentity = dg.Identity;
                        spaPackageData.ExtractionGroups.Add(documentGroupIdentity);
                    }
                }
            }

        }

        /// <summary>
        /// Folder types follow the same flow as extraction groups. Each distinct id is resolved at
        /// its highest version, a UserException skips that folder, and the list is rebuilt only
        /// when at least one folder loads.
        /// </summary>
        public void PopulateFolders(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.Folders != null && spaPackageData.Folders.Count > 0)
            {
                CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                var folderCollection = new FolderTypeCollection();

                string failureErrorMessageIds = string.Empty;


                foreach (var identity in spaPackageData.Folders)
                {
                    try
                    {
                        // Skips a folder id already loaded in this call, so a repeated entry does
                        // not trigger a second version and configuration lookup.
                        bool isFolderExists = ((folderCollection.Find(x => x.Identity.Id == identity.Id) != null));
                        if (!isFolderExists)
                        {
                            FolderType folder = null;
                            var versions = captureConfigurationReader.GetFolderTypeVersions(identity);
                            // As with extraction groups, the package's own folder identity
                            // receives the highest version before its configuration is loaded.
                            identity.Version = versions.Max();


                            folder = captureConfigurationReader.GetFolderTypeConfiguration(identity);
                            if (folder != null)
                            {
                                folderCollection.Add(folder);
                            }

                        }
                    }
                    catch (UserException errex)
                    {

                        if (errex.ErrorCode == ErrorCodes.FolderTypeDoesNotExist)
                        {
                            failureErrorMessageIds = failureErrorMessageIds + " " + identity.Name + " , ";
                        }
                    }
                }


                if (folderCollection != null && folderCollection.Count > 0)
                {

                    spaPackageData.Folders = new FolderTypeIdentityCollection();
                    foreach (var folder in folderCollection)
                    {
                        FolderTypeIdentity folderIdentity = new FolderTypeIdentity();

                        folderIdentity = folder.Identity;

                        spaPackageData.Folders.Add(folderIdentity);
                    }
                }
            }
        }

        /// <summary>
        /// Null data throws through ArgumentValidator. Classification groups then follow the
        /// extraction group flow: each distinct id is loaded at its highest version, a
        /// UserException skips that group, and a new list is built from the groups that loaded.
        /// </summary>
        public void PopulateClassificationGroups(SpaPackageData spaPackageData)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageData", spaPackageData);
            var classGroupCol = new ClassificationGroupIdentityCollection();
            if (spaPackageData.ClassificationGroups != null && spaPackageData.ClassificationGroups.Count > 0)
            {

                CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                var classificationGroupCollection = new ClassificationGroupCollection();

                string failureErrorMessageIds = string.Empty;


                foreach (var identity in spaPackageData.ClassificationGroups)
                {
                    try
                    {
                        // Deduplication is by the Identity.Id of groups already loaded in this
                        // call, so only a repeat of a successfully loaded id is skipped.
                        bool isGroupExists = ((classificationGroupCollection.Find(x => x.Identity.Id == identity.Id) != null));
                        if (!isGroupExists)
                        {
                            ClassificationGroup classificationGroup = new ClassificationGroup();
                            VersionCollection versions = captureConfigurationReader.GetClassificationGroupVersions(identity);
                            // Sets the highest version on the identity held in the package's list
                            // before the group is read, so GetClassificationGroup receives that
                            // version.
                            identity.Version = versions.Max();


                            classificationGroup = captureConfigurationReader.GetClassificationGroup(identity);
                            if (classificationGroup != null)
                            {
                                classificationGroupCollection.Add(classificationGroup);
                            }
                        }
                    }
                    catch (UserException errex)
                    {

                        if (errex.ErrorCode == ErrorCodes.ClassificationGroupDoesNotExist)
                        {
                            failureErrorMessageIds = failureErrorMessageIds + " " + identity.Name + " , ";
                        }
                    }
                }


                if (classificationGroupCollection != null && classificationGroupCollection.Count > 0)
                {

                    
                    foreach (var classificationGroups in classificationGroupCollection)
                    {

                        ClassificationGroupIdentity classificationGroupIdentity = new ClassificationGroupIdentity();
                        classificationGroupIdentity = classificationGroups.Identity;
                        classificationGroupIdentity.Id = classificationGroups.Identity.Id;
                        classificationGroupIdentity.Name = classificationGroups.Identity.Name;
                        classificationGroupIdentity.Version = classificationGroups.Identity.Version;

                        classGroupCol.Add(classificationGroupIdentity);
                    }
                    // The rebuilt list replaces ClassificationGroups only when at least one group
                    // loaded. Otherwise the original identities remain, carrying the versions the
                    // loop assigned.
                    spaPackageData.ClassificationGroups = new ClassificationGroupIdentityCollection();
                    spaPackageData.ClassificationGroups = classGroupCol;
                }
            }
        }

        /// <summary>
        /// Resolves each listed scan profile through ServerReader.GetScanVrsProfile, once per
        /// distinct id. When returnErrorList is true, a UserException is recorded in ErrorList with
        /// the item's id, its name, the code 26 and the exception message; otherwise it is
        /// rethrown. Any other exception propagates in both cases.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "ok")]
        public void PopulateScanVrsProfiles(SpaPackageData spaPackageData, bool returnErrorList)
        {
            if (spaPackageData != null && spaPackageData.ScanVrsProfiles != null && spaPackageData.ScanVrsProfiles.Count > 0)
            {
                ServerReader serverReader = new ServerReader();
                ScanVrsProfileCollection scanVrsProfileCollection = new ScanVrsProfileCollection();

                foreach (var identity in spaPackageData.ScanVrsProfiles)
                {
                    // A profile id already loaded is skipped. A profile whose lookup was recorded
                    // as an error is looked up again if it is listed a second time.
                    bool isProfileExists = ((scanVrsProfileCollection.Find(x => x.Identity.Id == identity.Id) != null));
                    if (!isProfileExists)
                    {
                        ScanVrsProfile scanVrsProfile = null;
                        try
                        {
                            scanVrsProfile = serverReader.GetScanVrsProfile(identity);
                        }
                        catch (UserException ex)
                        {
                            if (returnErrorList)
                            {
                                spaPackageData.ErrorList.Add(new SpaPackageItemError(identity.Id, identity.Name, 26, ex.Message));
                            }
                            else
                            {
                                // Rethrows with throw; so the original stack trace is kept. This
                                // ends the whole PopulateUpdatedData run and GetPackage.
                                throw;
                            }
                        }
                        if (scanVrsProfile != null)
                        {
                            scanVrsProfileCollection.Add(scanVrsProfile);
                        }
                    }
                }



                // Profiles recorded as errors are absent from the rebuilt list. If no profile
                // loaded, the original list stays and the errors remain in ErrorList.
                if (scanVrsProfileCollection != null && scanVrsProfileCollection.Count > 0)
                {

                    spaPackageData.ScanVrsProfiles = new ScanVrsProfileIdentityCollection();
                    foreach (var scan in scanVrsProfileCollection)
                    {
                        ScanVrsProfileIdentity scanIdentity = new ScanVrsProfileIdentity();
                        scanIdentity = scan.Identity;
                        spaPackageData.ScanVrsProfiles.Add(scanIdentity);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the scan and document conversion steps, this has no error handling. A failing
        /// profile lookup throws out of PopulateUpdatedData regardless of returnErrorList, and
        /// profiles are otherwise resolved once per distinct id.
        /// </summary>
        public void PopulatePdfGenerationProfiles(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.PdfGenerationProfiles != null && spaPackageData.PdfGenerationProfiles.Count > 0)
            {
                ServerReader serverReader = new ServerReader();
                PdfGenerationProfileCollection pdfGenerationProfileCollection = new PdfGenerationProfileCollection();

                foreach (var identity in spaPackageData.PdfGenerationProfiles)
                {
                    bool isProfileExists = ((pdfGenerationProfileCollection.Find(x => x.Identity.Id == identity.Id) != null));
                    if (!isProfileExists)
                    {
                        PdfGenerationProfile pdfGenerationProfile = new PdfGenerationProfile();
                        pdfGenerationProfile = serverReader.GetPdfGenerationProfile(identity);
                        if (pdfGenerationProfile != null)
                        {
                            pdfGenerationProfileCollection.Add(pdfGenerationProfile);
                        }
                    }
                }
                if (pdfGenerationProfileCollection != null && pdfGenerationProfileCollection.Count > 0)
                {

                    spaPackageData.PdfGenerationProfiles = new PdfGenerationProfileIdentityCollection();
                    foreach (var pdfGenerationProfile in pdfGenerationProfileCollection)
                    {
                        PdfGenerationProfileIdentity pdfGenerationProfileIdentity = new PdfGenerationProfileIdentity();
                        pdfGenerationProfileIdentity = pdfGenerationProfile.Identity;
                        spaPackageData.PdfGenerationProfiles.Add(pdfGenerationProfileIdentity);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same flow as PopulateScanVrsProfiles, applied to document conversion
        /// profiles. When returnErrorList is true, a UserException is recorded in ErrorList with
        /// the code 43; otherwise it is rethrown.
        /// </summary>
        public void PopulateDocConversionProfiles(SpaPackageData spaPackageData, bool returnErrorList)
        {
            if (spaPackageData != null && spaPackageData.DocumentConversionProfiles != null && spaPackageData.DocumentConversionProfiles.Count > 0)
            {
                ServerReader serverReader = new ServerReader();
                DalsaTix.Core.Model.Capture.Import.DocConversionProfileCollection pdfGenerationProfileCollection = new DalsaTix.Core.Model.Capture.Import.DocConversionProfileCollection();

                foreach (var identity in spaPackageData.DocumentConversionProfiles)
                {
                    bool isProfileExists = ((pdfGenerationProfileCollection.Find(x => x.Identity.Id == identity.Id) != null));
                    if (!isProfileExists)
                    {
                        DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile pdfGenerationProfile = null;
                        try
                        {
                            pdfGenerationProfile = serverReader.GetDocConversionProfile(identity);
                        }
                        catch (UserException ex)
                        {
                            if (returnErrorList)
                            {
                                spaPackageData.ErrorList.Add(new SpaPackageItemError(identity.Id, identity.Name, 43, ex.Message));
                            }
                            else
                            {
                                // Rethrows the original exception, which stops PopulateUpdatedData
                                // and every step after it.
                                throw;
                            }
                        }
                        if (pdfGenerationProfile != null)
                        {
                            pdfGenerationProfileCollection.Add(pdfGenerationProfile);
                        }
                    }
                }
                // The list is rebuilt only from the profiles that loaded. If none loaded, the
                // listed identities are kept.
                if (pdfGenerationProfileCollection != null && pdfGenerationProfileCollection.Count > 0)
                {
                    spaPackageData.DocumentConversionProfiles = new DalsaTix.Core.Model.Capture.Import.DocConversionProfileIdentityCollection();
                    foreach (var docConversionProfile in pdfGenerationProfileCollection)
                    {
                        DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity docConversionProfileIdentity = new DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity();
                        docConversionProfileIdentity = docConversionProfile.Identity;
                        spaPackageData.DocumentConversionProfiles.Add(docConversionProfileIdentity);
                    }
                }
            }
        }



        /// <summary>
        /// Has no error handling, like PopulatePdfGenerationProfiles, so any lookup failure
        /// propagates. Each distinct id is resolved once, and the list is rebuilt only when at
        /// least one profile loads.
        /// </summary>
        public void PopulateSeparationProfiles(SpaPackageData spaPackageData)
        {
            if (spaPackageData != null && spaPackageData.SeparationProfiles != null && spaPackageData.SeparationProfiles.Count > 0)
            {
                ServerReader serverReader = new ServerReader();
                SeparationProfileCollection separationProfileCollection = new SeparationProfileCollection();

                foreach (var identity in spaPackageData.SeparationProfiles)
                {
                    bool isProfileExists = ((separationProfileCollection.Find(x => x.Identity.Id == identity.Id) != null));
                    if (!isProfileExists)
                    {
                        SeparationProfile separationProfile = new SeparationProfile();
                        separationProfile = serverReader.GetSeparationProfile(identity);
                        if (separationProfile != null)
                        {
                            separationProfileCollection.Add(separationProfile);
                        }
                    }
                }
                if (separationProfileCollection != null && separationProfileCollection.Count > 0)
                {

                    spaPackageData.SeparationProfiles = new SeparationProfileIdentityCollection();
                    foreach (var separationProfile in separationProfileCollection)
                    {
                        SeparationProfileIdentity separationProfileIdentity = new SeparationProfileIdentity();
                        separationProfileIdentity = separationProfile.Identity;
                        spaPackageData.SeparationProfiles.Add(separationProfileIdentity);
                    }
                }
            }



        }
        #endregion

        #region GetAccessPermission
        public PermissionType GetAccessPermission(SpaPackageIdentity spaPackageIdentity, string resourceId, AccessType accessType)
        {
            PermissionType permissionType;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The permission is computed entirely by the repository from the package identity,
                // the resource id and the access type. Nothing is validated here.
                permissionType = RepositoryFactory.CreateSpaPackageRepository().GetAccessPermission(spaPackageIdentity, resourceId, accessType);

                scope.Complete();
            }
            return permissionType;
        }
        #endregion

        #region GetPackageIdentitiesForCategories
        public SpaPackageIdentityCollection GetPackageIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource)
        {
            SpaPackageIdentityCollection spaPackageCategories = new SpaPackageIdentityCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Returns the package identities the repository finds for the artifact filter and
                // resource. The empty collection created above is always replaced.
                spaPackageCategories = RepositoryFactory.CreateSpaPackageRepository().GetPackageIdentitiesForCategories(packageArtifactFilter, resource);

                scope.Complete();
            }
            return spaPackageCategories;
        }
        #endregion

        #region GetUniquePackageName
        public string GetUniquePackageName(SpaPackageIdentity spaPackageIdentity)
        {
            string spaPackageName = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {

                // Whatever name the repository produces for the identity is returned as is, with
                // no checking here.
                spaPackageName = RepositoryFactory.CreateSpaPackageRepository().GetUniquePackageName(spaPackageIdentity);
                scope.Complete();
            }
            return spaPackageName;
        }
        #endregion

        #region GetDeploymentServer
        public DeploymentServer GetDeploymentServer(DeploymentServerIdentity deploymentServerIdentity)
        {
            DeploymentServer deploymentServer = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Reads one deployment server by identity. The result is returned as the
                // repository gives it, with no check here.
                deploymentServer = RepositoryFactory.CreateSpaPackageRepository().GetDeploymentServer(deploymentServerIdentity);
                scope.Complete();
            }
            return deploymentServer;
        }
        #endregion

        #region GetDeploymentServers
        public DeploymentServerIdentityCollection GetDeploymentServers()
        {
            DeploymentServerIdentityCollection deploymentServerIdentities = new DeploymentServerIdentityCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Lists every deployment server identity the repository returns. Takes no input,
                // and applies no filtering here.
                deploymentServerIdentities = RepositoryFactory.CreateSpaPackageRepository().GetDeploymentServers();
                scope.Complete();
            }
            return deploymentServerIdentities;
        }
        #endregion

        #region GetPackageIdentity
        public SpaPackageIdentity GetPackageIdentity(SpaPackageIdentity packageIdentity)
        {
            SpaPackageIdentity spaPackageIdentity = null;

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {

                // Returns the identity the repository resolves for the given one. It may differ
                // from the argument, so callers use the returned value.
                spaPackageIdentity = RepositoryFactory.CreateSpaPackageRepository().GetPackageIdentity(packageIdentity);
                scope.Complete();
            }
            return spaPackageIdentity;
        }
        #endregion

        #region GetPackageWorkingFolder
        public string GetPackageWorkingFolder(SpaPackageIdentity packageIdentity)
        {
            string workingFolder = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {

                // Returns the working folder path the repository stores for the package. Nothing
                // here checks that the path exists.
                workingFolder = RepositoryFactory.CreateSpaPackageRepository().GetPackageWorkingFolder(packageIdentity);
                scope.Complete();
            }
            return workingFolder;
        }
        #endregion

        #region GetPackagesToDelete
        public SpaPackageIdentityCollection GetPackagesToDelete(short numberToRetain)
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // numberToRetain is passed to the repository unchanged. Choosing which packages
                // fall outside that number is done there.
                var gitIdentities = RepositoryFactory.CreateSpaPackageRepository().GetPackagesToDelete(numberToRetain);
                // Complete is called before returning from inside the using block. The scope is
                // disposed only after the return value has been taken.
                scope.Complete();
                return gitIdentities;
            }
        }
        #endregion

        #region GetPackageToDelete
        public SpaPackageIdentity GetPackageToDelete(string packageId)
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Looks up the single package to delete by its id string, which is passed on
                // without validation.
                var gitIdentities = RepositoryFactory.CreateSpaPackageRepository().GetPackageToDelete(packageId);
                scope.Complete();
                return gitIdentities;
            }
        }
        #endregion
    }
}
