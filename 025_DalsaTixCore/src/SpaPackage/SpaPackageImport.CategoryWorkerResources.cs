/*
 * Imports the categories and worker resources of a SPA package into the server, and records
 * per-item errors or warnings in the import result. CreateOrModifyExistingCategory recurses up the
 * parent chain so that a parent category in the package is added or updated before its child, and
 * it tracks each handled category in the shared importedCategories list. ImportWorkerResources
 * then adds single worker resources and records each success or failure in importedResources.
 * ImportWorkerGroupResources reads importedResources to decide which associated members a group
 * keeps, so it must run after the worker resources. New or replaced items go into the rollback log
 * only when the server allows solution rollback and the result carries a log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;
using Newtonsoft.Json;
using static DalsaTix.Core.Model.GlobalSettings;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>
    /// Import processors
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    public partial class SpaPackageImport
    {
        /// <summary>
        /// Creates or modify existing category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="categories">The categories.</param>
        /// <param name="spaPackageImportResult">The spaPackage import result.</param>
        /// <param name="importOptions">The import options.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        private bool CreateOrModifyExistingCategory(
            Model.Categories.Category category,
            CategoryCollection categories,
            SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportOptions importOptions)
        {
            // Starts true and becomes false when a parent in the chain is invalid, when the parent
            // import fails, or when a UserException is caught; the caller receives this flag.
            bool importItem = true;

            try
            {
                var categoryReader = new CategoryReader();
                var categoryWriter = new CategoryWriter();
                // Computed once so that every branch below uses the same rule: rollback entries
                // are written only when the server setting is on and a rollback log exists.
                bool allowSolutionRollback = ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null;

                // A category with no parent, or with a parent whose id is empty, skips the parent
                // checks and goes straight to its own import.
                if (category.ParentCategory != null && string.IsNullOrEmpty(category.ParentCategory.Id) == false)
                {
                    // Looks for the parent among categories already handled in this import, keyed
                    // by the id the parent had in the package.
                    ImportedElement parentCategory = importedCategories.Find(delegate(ImportedElement x)
                    {
                        return x.OriginalElementId == category.ParentCategory.Id;
                    });

                    // If the parent was handled and marked invalid, the child is not imported, so
                    // it never links to a parent that failed. A parent that was handled and is
                    // valid falls through to the else branch.
                    if (parentCategory != null && parentCategory.Valid == false)
                    {
                        importItem = false;
                    }
                    else
                    {
                        // Searches the package's own category list for the parent, so that a
                        // parent shipped in the same package is imported first.
                        var categoryToImport = categories.Find(delegate(Model.Categories.Category x)
                        {
                            return x.Identity.Id == category.ParentCategory.Id;
                        });

                        if (categoryToImport != null)
                        {
                            // Recursion walks toward the root. For a chain A → B → C, importing C
                            // first imports B, which first imports A. The check at the start of
                            // the import block stops a category that is already recorded from
                            // being added twice.
                            importItem = this.CreateOrModifyExistingCategory(categoryToImport, categories, spaPackageImportResult, importOptions);
                            if (importItem)
                            {
                                // After the recursive call, the parent's record is read again,
                                // because the call may have added it as invalid because of a name
                                // conflict or a failed add, even when it returned true.
                                var importedCategoryParent = importedCategories.Find(delegate(ImportedElement x)
                                {
                                    return x.OriginalElementId == category.ParentCategory.Id;
                                });

                                if (importedCategoryParent != null && !importedCategoryParent.Valid)
                                {
                                    importItem = false;
                                }
                            }
                        }
                        else 
                        {
                            // A parent that is neither in the package nor on the server raises a
                            // UserException. The outer catch turns it into an error entry for this
                            // category and returns false.
                            if (!categoryReader.CheckCategoryIdExists(category.ParentCategory))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.CategoryWithIdAlreadyExists, null);
                            }
                        }
                    }
                }

                if (importItem)
                {
                    // The category is processed only if no handled element already has its id as
                    // the existing id. This is what keeps a parent that is reached both directly
                    // and through a child from being processed twice.
                    bool importResult = (importedCategories.FirstOrDefault(x => x.ExistingElementId == category.Identity.Id) == null);
                    if (importResult)
                    {
                        // This element is filled by whichever branch runs below and is appended to
                        // importedCategories at the end of the block.
                        var importedCategoryItem = new ImportedElement();
                        var categoryIdentityFind = new CategoryIdentity(category.Identity.Id, string.Empty);
                        // The id is checked with an empty name, so the lookup works by id only. A
                        // new id leads to a name check and an add, and a known id leads to an
                        // update when overwriting is allowed.
                        if (!categoryReader.CheckCategoryIdExists(categoryIdentityFind))
                        {
                            // The identity carries only the name. It is passed with the id
                            // identity and an empty parent identity to the name-existence check.
                            var categoryIdentityName = new CategoryIdentity(string.Empty, category.Identity.Name);
                            CategoryIdentity parentCategoryExisting = new CategoryIdentity();
                            if (parentCategoryExisting == null)
                            {
                                parentCategoryExisting = new CategoryIdentity();
                            }

                            // A name clash for a new id means the category is not added. It is
                            // recorded as invalid under its own id and name, and children of this
                            // category are then skipped by the validity check on their parent.
                            if (categoryReader.CheckCategoryNameExists(categoryIdentityName, true, categoryIdentityFind, parentCategoryExisting))
                            {
                                importedCategoryItem.OriginalElementId = importedCategoryItem.ExistingElementId = category.Identity.Id;
                                importedCategoryItem.OriginalElementName = importedCategoryItem.ExistingElementName = category.Identity.Name;
                                importedCategoryItem.Valid = false;
                                // The clash is reported as a warning, carrying the formatted
                                // conflict message with the category name, only when the caller
                                // asked to overwrite non-versioned items; otherwise it is recorded
                                // silently as invalid.
                                if (importOptions.OverwriteNonVersionedItems)
                                {
                                    SpaPackageItemImportError<CategoryIdentity> importWarning = new SpaPackageItemImportError<CategoryIdentity>();
                                    importWarning.Identity = new CategoryIdentity();
                                    importWarning.Identity = category.Identity;
                                    importWarning.Warning = new ImportWarningsInfo();
                                    importWarning.Warning.Warnings = new StringCollection();
                                    importWarning.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CategoryImportModifyNonVersionedItemConflict), category.Identity.Name));
                                    spaPackageImportResult.Categories.Add(importWarning);
                                }
                            }
                            else
                            {
                                try
                                {
                                    // A category that arrives with no access entries is given one
                                    // entry that carries a fixed resource id before it is stored.
                                    // The update branch below applies the same default.
                                    if (category.ResourceAccessList == null || category.ResourceAccessList.Count == 0)
                                    {
                                        category.ResourceAccessList = new ResourceAccessCollection();
                                        DalsaTix.Core.Model.Resources.ResourceAccess resourceAccess = new DalsaTix.Core.Model.Resources.ResourceAccess();
                                        resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
                                        category.ResourceAccessList.Add(resourceAccess);
                                    }

                                    // AddCategory returns the identity the server assigned. That
                                    // identity, not the package's, becomes both the original and
                                    // the existing id of the handled element.
                                    CategoryIdentity addedCategory = categoryWriter.AddCategory(category, false);
                                    // The new category is logged as a new item so a rollback can
                                    // remove it. InitializeNewItems is called before the list is
                                    // used.
                                    if (allowSolutionRollback)
                                    {
                                        spaPackageImportResult.RollbackLog.InitializeNewItems();
                                        spaPackageImportResult.RollbackLog.NewItems.AddUniqueCategory(addedCategory);
                                    }

                                    // Valid is set true only after the add succeeds, so later
                                    // lookups by the original id treat this category as a usable
                                    // parent.
                                    importedCategoryItem.OriginalElementId = importedCategoryItem.ExistingElementId = addedCategory.Id;
                                    importedCategoryItem.OriginalElementName = importedCategoryItem.ExistingElementName = addedCategory.Name;
                                    importedCategoryItem.Valid = true;
                                }
                                catch (System.Exception ex)
                                {
                                    // Any failure of the add becomes a warning with the exception
                                    // message in the result's category list. It does not raise a
                                    // UserException, so the method can still return true.
                                    SpaPackageItemImportError<CategoryIdentity> importWarning = new SpaPackageItemImportError<CategoryIdentity>();
                                    importWarning.Identity = new CategoryIdentity();
                                    importWarning.Identity = category.Identity;
                                    importWarning.Warning = new ImportWarningsInfo();
                                    importWarning.Warning.Warnings = new StringCollection();
                                    importWarning.Warning.Warnings.Add(ex.Message);
                                    spaPackageImportResult.Categories.Add(importWarning);

                                    // On failure the handled element keeps the package id and name
                                    // but points its existing id to a fixed id with the name
                                    // "Default Category". It is marked invalid with Replace set.
                                    importedCategoryItem.OriginalElementId = category.Identity.Id;
                                    importedCategoryItem.OriginalElementName = category.Identity.Name;
                                    importedCategoryItem.ExistingElementName = "Default Category";
                                    importedCategoryItem.ExistingElementId = "201F370CA5164F76ADDD8EEEFF666AF7";
                                    importedCategoryItem.Error = ex.Message;
                                    importedCategoryItem.Valid = false;
                                    importedCategoryItem.Replace = true;
                                }
                            }
                        }
                        else if (importOptions.OverwriteNonVersionedItems)
                        {
                            // This branch runs when the id already exists and overwriting is
                            // allowed. It applies the same default access entry before
                            // UpdateCategory replaces the stored category.
                            if (category.ResourceAccessList == null || category.ResourceAccessList.Count == 0)
                            {
                                category.ResourceAccessList = new ResourceAccessCollection();
                                DalsaTix.Core.Model.Resources.ResourceAccess resourceAccess = new DalsaTix.Core.Model.Resources.ResourceAccess();
                                resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
                                category.ResourceAccessList.Add(resourceAccess);
                            }

                            // UpdateCategory returns the category as it stood before the update.
                            // That earlier state is what goes into the rollback log's modified
                            // items.
                            var oldCategory = categoryWriter.UpdateCategory(category, true, true);
                            importedCategoryItem.OriginalElementId = importedCategoryItem.ExistingElementId = category.Identity.Id;
                            importedCategoryItem.OriginalElementName = importedCategoryItem.ExistingElementName = category.Identity.Name;
                            importedCategoryItem.Valid = true;

                            // Only the earlier state is logged, under modified items, so a
                            // rollback restores the category instead of deleting it.
                            if (allowSolutionRollback)
                            {
                                spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                                spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueCategory(oldCategory);
                            }
                        }

                        // The element is appended whatever branch ran inside this block, so the
                        // category counts as handled for the rest of the import.
                        importedCategories.Add(importedCategoryItem);
                    }
                }
            }
            catch (UserException ex)
            {
                // Any UserException marks the item as not imported, so a child waiting on this
                // call also stops.
                importItem = false;
                SpaPackageItemImportError<CategoryIdentity> categoryImportError = new SpaPackageItemImportError<CategoryIdentity>();
                categoryImportError.Identity = category.Identity;

                // A missing-parent code is reported with the CategoryWithIdAlreadyExists text.
                // Every other user error is reported with its own message.
                if (ex.ErrorCode == ErrorCode.ParentCategoryWithIdDoesNotExist)
                {
                    categoryImportError.Error = new ImportErrorsInfo();
                    categoryImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CategoryWithIdAlreadyExists)));
                    spaPackageImportResult.Categories.Add(categoryImportError);
                }
                else
                {
                    categoryImportError.Error = new ImportErrorsInfo();
                    categoryImportError.Error.Errors.Add(ex.Message);
                    spaPackageImportResult.Categories.Add(categoryImportError);
                }
            }

            // True means the parent chain was usable and no UserException occurred. A name clash
            // or a caught add failure can still leave true here while the handled element is
            // marked invalid.
            return importItem;
        }

        /// <summary>
        /// Imports the worker resources.
        /// </summary>
        /// <param name="workerResources">The worker resources.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="spaPackageImportResult">The spa package import result.</param>
        /// <param name="importOptions">The import options.</param>
        /// <param name="spaPackageImportExportData">The spa package import export data.</param>
        /// <param name="childPackagesToImport">The child packages to import.</param>
        /// <param name="databaseVersion">The database version.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        private void ImportWorkerResources(
            WorkerResourceCollection workerResources,
            ResourceIdentity resource,
            SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportOptions importOptions,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport,
            string databaseVersion)
        {
            // Nothing happens for a null or empty collection, or when there is no result to report
            // into.
            if (workerResources != null && workerResources.Count > 0 && spaPackageImportResult != null)
            {
                var categoryReader = new CategoryReader();
                foreach (WorkerResource portalResource in workerResources)
                {
                    // A new handled element is created for each resource. It is appended to
                    // importedResources only on success or on a general exception, not after a
                    // caught UserException.
                    var importedResource = new ImportedElement();
                    var resourceWriter = new ResourceWriter();

                    //Initialize SecurityKey to guid if null or empty.
                    if (string.IsNullOrEmpty(portalResource.SecurityKey))
                    {
                        // The key is filled in before the try block, so it is set even when the
                        // item is skipped or later fails.
                        portalResource.SecurityKey = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
                    }

                    try
                    {
                        // CanImportItem decides, from the package data, the child packages and the
                        // options, whether this resource is imported at all. A skipped resource
                        // leaves no handled element and no error.
                        if (this.CanImportItem(
                                portalResource.Identity.Id,
                                SpaPackageArtifactType.WorkerResource,
                                spaPackageImportExportData,
                                childPackagesToImport,
                                importOptions))
                        {
                            // The resource's password is encrypted using the given database
                            // version before anything is written.
                            this.importExportHelper.EncryptPassword(portalResource, databaseVersion);

                            ResourceIdentity addedResource = null;

                            string categoryId = portalResource.Category.Id;
                            // The import result's Categories list holds only error and warning
                            // entries. An index of -1 therefore means nothing was reported for
                            // this resource's category, and only then is an add tried.
                            int index = spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId);
                            if (index == -1)
                            {
                                try
                                {
                                    var catIndentity = new CategoryIdentity() { Id = categoryId };
                                    // The category must also exist on the server. If it does not,
                                    // a UserException is raised and caught just below as a
                                    // resource error.
                                    if (!categoryReader.CheckCategoryIdExists(catIndentity))
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.ParentCategoryWithIdDoesNotExist, null);
                                    }

                                    // The add is attempted only after both category checks pass.
                                    // Its result stays null when the category had a reported
                                    // problem, and the resource is then left out without a handled
                                    // element.
                                    addedResource = resourceWriter.AddWorkerResource(portalResource, resource, true, true, null);
                                }
                                catch (UserException ex)
                                {
                                    // The error is reported under a new identity copied from the
                                    // package id and name, not under the resource's own identity
                                    // object.
                                    SpaPackageItemImportError<ResourceIdentity> resourceImportError = new SpaPackageItemImportError<ResourceIdentity>();
                                    resourceImportError.Identity = new ResourceIdentity() { Id = portalResource.Identity.Id, Name = portalResource.Identity.Name };

                                    // As with categories, a missing parent category is reported
                                    // with the CategoryWithIdAlreadyExists text, and other user
                                    // errors keep their message.
                                    if (ex.ErrorCode == ErrorCode.ParentCategoryWithIdDoesNotExist)
                                    {
                                        resourceImportError.Error = new ImportErrorsInfo();
                                        resourceImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CategoryWithIdAlreadyExists)));
                                        spaPackageImportResult.Resources.Add(resourceImportError);
                                    }
                                    else
                                    {
                                        resourceImportError.Error = new ImportErrorsInfo();
                                        resourceImportError.Error.Errors.Add(ex.Message);
                                        spaPackageImportResult.Resources.Add(resourceImportError);
                                    }
                                }
                            }

                            // Success is recorded only when the writer returned an identity. The
                            // added identity is logged as a new item for rollback when the
                            // rollback rules allow it.
                            if (addedResource != null)
                            {
                                if (ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                                {
                                    spaPackageImportResult.RollbackLog.InitializeNewItems();
                                    spaPackageImportResult.RollbackLog.NewItems.AddUniqueResource(addedResource);
                                }

                                // Both ids are set to the id the server returned, with Valid true
                                // and Replace false. Group import later matches on this to keep
                                // the resource as a member.
                                importedResource.OriginalElementId = importedResource.ExistingElementId = addedResource.Id;
                                importedResource.OriginalElementName = importedResource.ExistingElementName = addedResource.Name;
                                importedResource.Replace = false;
                                importedResource.Valid = true;
                                this.importedResources.Add(importedResource);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any other failure records an invalid element under the package id, with
                        // the existing name "Unknown" and Replace set, so group import sees this
                        // resource as failed.
                        importedResource.OriginalElementId = portalResource.Identity.Id;
                        importedResource.OriginalElementName = portalResource.Identity.Name;
                        importedResource.ExistingElementName = "Unknown";
                        importedResource.ExistingElementId = portalResource.Identity.Id;
                        importedResource.Replace = true;
                        importedResource.Valid = false;
                        importedResource.Error = ex.Message;
                        this.importedResources.Add(importedResource);

                        // The same failure is also reported as a warning, not an error, with the
                        // exception message in the result's resource list.
                        SpaPackageItemImportError<ResourceIdentity> importWarning = new SpaPackageItemImportError<ResourceIdentity>();
                        importWarning.Identity = new ResourceIdentity() { Id = importedResource.OriginalElementId, Name = importedResource.OriginalElementName };
                        importWarning.Warning = new ImportWarningsInfo();
                        importWarning.Warning.Warnings = new StringCollection();
                        importWarning.Warning.Warnings.Add(ex.Message);
                        spaPackageImportResult.Resources.Add(importWarning);
                    }
                }
            }
        }

        /// <summary>
        /// Imports the worker group resources.
        /// </summary>
        /// <param name="groupResources">The group resources.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="spaPackageImportResult">The spa package import result.</param>
        /// <param name="importOptions">The import options.</param>
        /// <param name="spaPackageImportExportData">The spa package import export data.</param>
        /// <param name="childPackagesToImport">The child packages to import.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        private void ImportWorkerGroupResources(
            WorkerGroupResourceCollection groupResources,
            ResourceIdentity resource,
            SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportOptions importOptions,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // Nothing happens for a null or empty group collection, or when there is no result.
            if (groupResources != null && groupResources.Count > 0 && spaPackageImportResult != null)
            {
                // The identities of every resource entry already in the result, which are the
                // errors and warnings from earlier imports, are copied once before the loop.
                // Entries added during this loop are not part of this snapshot.
                ResourceIdentityCollection importedResourceIdenties = new ResourceIdentityCollection();

                foreach (SpaPackageItemImportError<ResourceIdentity> importResult in spaPackageImportResult.Resources)
                {
                    importedResourceIdenties.Add(importResult.Identity);
                }

                var categoryReader = new CategoryReader();

                foreach (WorkerGroupResource portalResource in groupResources)
                {
                    var resourceWriter = new ResourceWriter();
                    var resourceReader = new ResourceReader();

                    // Group resources are stored with an empty security key, unlike worker
                    // resources, which get a generated one.
                    portalResource.SecurityKey = string.Empty;
                    string categoryId = portalResource.Category.Id;

                    // The members are rebuilt into a new collection that keeps only resources that
                    // exist or were imported. A group with no member list keeps null here.
                    if (portalResource.AssociatedResources != null)
                    {
                        var associatedResources = new ResourceIdentityCollection();
                        foreach (ResourceIdentity associatedresource in portalResource.AssociatedResources)
                        {
                            // The member is matched against handled resources by the id it had in
                            // the package.
                            ImportedElement associatedResourceimported = this.importedResources.Find(res => res.OriginalElementId == associatedresource.Id);
                            if (associatedResourceimported != null)
                            {
                                // A member that was handled and imported is kept. A member that
                                // was handled but failed is kept only if a resource with that
                                // identity already exists on the server.
                                if (associatedResourceimported.Valid)
                                {
                                    associatedResources.Add(associatedresource);
                                }
                                else
                                {
                                    if (resourceReader.CheckIfResourceExists(associatedresource))
                                    {
                                        associatedResources.Add(associatedresource);
                                    }
                                }
                            }
                            else
                            {
                                // A member that was not handled in this import is kept if it
                                // exists on the server, or if some valid handled element has it as
                                // its existing id.
                                if (resourceReader.CheckIfResourceExists(associatedresource))
                                {
                                    associatedResources.Add(associatedresource);
                                }
                                else
                                {
                                    if (this.importedResources.Any(res => res.Valid && res.ExistingElementId == associatedresource.Id))
                                    {
                                        associatedResources.Add(associatedresource);
                                    }
                                }
                            }
                        }

                        // The filtered list replaces the group's members before the group is
                        // checked and added.
                        portalResource.AssociatedResources = associatedResources;
                    }

                    try
                    {
                        // The same CanImportItem filter is used with the worker resource artifact
                        // type, so a group that is filtered out is skipped without any report.
                        if (this.CanImportItem(
                                portalResource.Identity.Id,
                                SpaPackageArtifactType.WorkerResource,
                                spaPackageImportExportData,
                                childPackagesToImport,
                                importOptions))
                        {
                            ResourceIdentity addedResource = null;

                            // A group that already exists with this identity in the category
                            // raises a name-conflict UserException. The message is formatted with
                            // the group name in the catch below.
                            if (resourceReader.DoesGroupResourceExist(portalResource.Identity, categoryId))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.WorkerResourceWithNameAlreadyExist, null, portalResource.Identity.Name);
                            }

                            // As for worker resources, the add is attempted only when no error or
                            // warning was reported for the group's category.
                            int index = spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId);
                            if (index == -1)
                            {
                                var categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                // The category must also exist on the server. If it does not, a
                                // missing-parent UserException is raised and reported as a
                                // resource error.
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.ParentCategoryWithIdDoesNotExist, null);
                                }

                                // The group is added only if every identity in the snapshot is
                                // among its kept members. For example, with a snapshot of {R1} and
                                // kept members {R2}, Except leaves {R1}, its count is 1, and the
                                // group is skipped without a report; an empty snapshot always
                                // allows the add.
                                if (importedResourceIdenties.Except(portalResource.AssociatedResources).Count() == 0)
                                {
                                    addedResource = resourceWriter.AddGroupResource(portalResource, resource, true, true, false);
                                }
                            }

                            // The rollback entry uses the group's package identity, not the
                            // writer's return value, and it is written only when the add returned
                            // an identity.
                            if (ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null && addedResource != null)
                            {
                                spaPackageImportResult.RollbackLog.InitializeNewItems();
                                spaPackageImportResult.RollbackLog.NewItems.AddUniqueResource(portalResource.Identity);
                            }
                        }
                    }
                    catch (UserException ex)
                    {
                        // The error is reported under the group's own identity object.
                        SpaPackageItemImportError<ResourceIdentity> resourceImportError = new SpaPackageItemImportError<ResourceIdentity>();
                        resourceImportError.Identity = portalResource.Identity;

                        // Each known code gets its own message: the name conflict is formatted
                        // with the group name, and a missing category uses the
                        // CategoryWithIdAlreadyExists text. Any other code keeps the exception
                        // message.
                        if (ex.ErrorCode == ErrorCode.WorkerResourceWithNameAlreadyExist)
                        {
                            resourceImportError.Error = new ImportErrorsInfo();
                            resourceImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.WorkerResourceWithNameAlreadyExist), portalResource.Identity.Name));
                            spaPackageImportResult.Resources.Add(resourceImportError);
                        }
                        else if (ex.ErrorCode == ErrorCode.ParentCategoryWithIdDoesNotExist)
                        {
                            resourceImportError.Error = new ImportErrorsInfo();
                            resourceImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CategoryWithIdAlreadyExists)));
                            spaPackageImportResult.Resources.Add(resourceImportError);
                        }
                        else
                        {
                            resourceImportError.Error = new ImportErrorsInfo();
                            resourceImportError.Error.Errors.Add(ex.Message);
                            spaPackageImportResult.Resources.Add(resourceImportError);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any other exception becomes a warning with a copied identity. As with
                        // worker resources, processing continues with the next group.
                        SpaPackageItemImportError<ResourceIdentity> importWarning = new SpaPackageItemImportError<ResourceIdentity>();
                        importWarning.Identity = new ResourceIdentity() { Id = portalResource.Identity.Id, Name = portalResource.Identity.Name };
                        importWarning.Warning = new ImportWarningsInfo();
                        importWarning.Warning.Warnings = new StringCollection();
                        importWarning.Warning.Warnings.Add(ex.Message);
                        spaPackageImportResult.Resources.Add(importWarning);
                    }
                }
            }
        }
    }
}
