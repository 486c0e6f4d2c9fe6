/*
 * Imports worker resources, group resources and checklist data from an exported package into the
 * repository, using the exported XML items, the user's selections in importOptions and the package
 * data. ValidateAndGetWorkerResources reads Resource.xml, keeps the entries that pass the id, name
 * and email checks, and returns them as a WorkerResourceCollection, the same type that
 * InternalImportResources takes as workerResourcesToAdd. InternalImportResources imports those
 * workers first, then the group resources from GroupResource.xml that match the selection.
 * InternalImportChecklistData imports standalone checklist items, then checklist templates with
 * their embedded items. Each artifact must pass CanImportItem, and per-item failures are added to
 * lists on spaPackageImportResult instead of stopping the import.
 */
using Agility.Sdk.Model.Processes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Checklists;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.SpaPackages;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Authentication;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using System.Globalization;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;
using DalsaTix.Core.BusinessCalendars;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Telemetry;
using ImportErrorsInfo = DalsaTix.Core.Model.Processes.ImportErrorsInfo;

#pragma warning disable CS0612
#pragma warning disable CS0618

namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageImport
    {
        /// <summary>
        /// This method does common processing of the different sections marked for import
        /// </summary>
        /// <param name="resource">A current resource login credientials</param>
        /// <param name="exportedResources"> List of selected resources exported from the repository </param>
        /// <param name="importOptions">Import specific options which include the list of the organization objects to save</param>
        /// <param name="spaPackageImportResult">The result to inform user about the status of the import operation</param>
        /// <param name="spaPackageImportExportData">The results of the import operation for this package</param>
        /// <param name="workerResourcesToAdd">resources to be added after binary load</param>
        /// <param name="childPackagesToImport">Provides a collection of all the spa-packages to import so that we don't need to include non-published data in this packager>.</param>
        /// <param name="databaseVersion">the version of the database, used when determining whether user has permission to add a group resource with an overridden setting</param>
        public void InternalImportResources(
            ResourceIdentity resource, SpaExportedItemCollection exportedResources, SpaPackageImportOptions importOptions,
            SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData,
            WorkerResourceCollection workerResourcesToAdd,
            IList<SpaPackageImportExportData> childPackagesToImport, string databaseVersion)
        {
            // If any of these inputs is null or the exported set is empty, the method returns
            // without importing anything or recording an error.
            if (exportedResources != null && exportedResources.Count > 0 && importOptions != null && spaPackageImportExportData != null)
            {
                // Worker resources are imported before group resources, so workers added here
                // exist by the time the groups that may refer to them are saved.
                if (workerResourcesToAdd != null && workerResourcesToAdd.Count > 0)
                {
                    // Only this worker call receives databaseVersion; the group-resource call
                    // below does not.
                    ImportWorkerResources(workerResourcesToAdd, resource, spaPackageImportResult, importOptions, spaPackageImportExportData, childPackagesToImport, databaseVersion);
                }

                // The group data is located by its fixed path inside the package; when the package
                // has no such entry, group import is skipped.
                SpaExportedItem exportedGroupResourcesData = exportedResources.Find(x => x.FileName == "/Resource/GroupResource.xml");
                if (exportedGroupResourcesData != null)
                {
                    // The SelectMany with the id filter acts as an inner join: a group is kept
                    // only if its id matches a selected resource in importOptions.Resources. It
                    // appears once for each matching selected entry, so two selected entries with
                    // the same id yield the group twice.
                    List<WorkerGroupResource> groupSubResources =
                        ((WorkerGroupResourceCollection)XmlConverter.ConvertFromXml(exportedGroupResourcesData.Xml, typeof(WorkerGroupResourceCollection)))
                        .SelectMany(grp => importOptions.Resources, (grp, selectedResource) => new { grp, selectedResource })
                        .Where(a => a.grp.Identity.Id == a.selectedResource.Identity.Id).Select(a => a.grp).ToList();

                    // The filtered list is copied into the collection type that
                    // ImportWorkerGroupResources expects.
                    WorkerGroupResourceCollection groupSubResourcesToImport = new WorkerGroupResourceCollection();
                    groupSubResourcesToImport.AddRange(groupSubResources);

                    // When no group matches the selection, the group import call is skipped
                    // entirely.
                    if (groupSubResourcesToImport.Count > 0)
                    {
                        ImportWorkerGroupResources(groupSubResourcesToImport, resource, spaPackageImportResult, importOptions, spaPackageImportExportData, childPackagesToImport);
                    }
                }
            }
        }



        /// <summary>
        /// This method validates and gets the list of resources which can be imported
        /// </summary>
        /// <param name="exportedResources"> List of selected resources exported from the repository </param>
        /// <param name="importOptions">Import specific options which include the list of the organization objects to save</param>
        /// <param name="spaPackageImportExportData">The results of the import operation for this package</param>
        /// <param name="childPackagesToImport">Provides a collection of all the spa-packages to import so that we don't need to include non-published data in this packager>.</param>
        /// <param name="spaPackageImportResult">The result to inform user about the status of the import operation</param>
        public WorkerResourceCollection ValidateAndGetWorkerResources(
            SpaExportedItemCollection exportedResources, SpaPackageImportOptions importOptions,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport,
            SpaPackageImportResult spaPackageImportResult)
        {
            // Both the package data and the result object must be non-null here, because every
            // resource below is checked against the first and may add errors to the second.
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            // workerResourcesInXml holds the parsed entries; validWorkerResources is the only
            // collection returned. Both start empty, so an empty collection comes back when no
            // resource file is found.
            WorkerResourceCollection workerResourcesInXml = new WorkerResourceCollection();
            WorkerResourceCollection validWorkerResources = new WorkerResourceCollection();
            // Without exported items or import options there is nothing to check, and the empty
            // collection is returned.
            if (exportedResources != null && exportedResources.Count > 0 && importOptions != null)
            {
                // Worker resources are read only from the package entry with this exact path.
                SpaExportedItem exportedResourceData =
                        exportedResources.Find(x => x.FileName == "/Resource/Resource.xml");

                if (exportedResourceData != null)
                {
                    // GroupJoin followed by DefaultIfEmpty is a left outer join on Identity.Id.
                    // Every resource in the XML is kept, once if no selected resource matches and
                    // once per match otherwise. For example, a resource matching two selected
                    // entries appears twice, and one matching none appears once.
                    var workerResources =
                                ((WorkerResourceCollection)XmlConverter.ConvertFromXml(exportedResourceData.Xml, typeof(WorkerResourceCollection)))
                                    .GroupJoin(importOptions.Resources, resource => resource.Identity.Id, selectedResource => selectedResource.Identity.Id, (resource, res) => new { resource, res })
                                    .SelectMany(a => a.res.DefaultIfEmpty(), (a, subres) => a.resource).ToList();

                    workerResourcesInXml.AddRange(workerResources);
                    if (workerResourcesInXml.Count > 0)
                    {
                        // One ResourceReader serves both the batch id lookup and the per-resource
                        // email checks below.
                        ResourceReader resourceReader = new ResourceReader();
                        var resourceIdentities = new ResourceIdentityCollection();

                        // The first pass only gathers identities of importable resources, so the
                        // repository can be queried once for all of them.
                        foreach (var workerRes in workerResourcesInXml)
                        {
                            if (CanImportItem(workerRes.Identity.Id, SpaPackageArtifactType.Resource, spaPackageImportExportData, childPackagesToImport, importOptions))
                            {
                                ResourceIdentity ri = new ResourceIdentity();

                                ri.Id = workerRes.Identity.Id;
                                // The identity's Name is taken from NTName, not from
                                // Identity.Name, so the lookup compares the account name.
                                ri.Name = workerRes.NTName;
                                ri.ResourceType = workerRes.Identity.ResourceType;

                                resourceIdentities.Add(ri);
                            }
                        }

                        ResourceIdentityCollection existingResourceIds = null;
                        // resourceIdentities is never null here; the lookup is skipped when no
                        // resource passed CanImportItem, which leaves existingResourceIds null.
                        if (resourceIdentities != null && resourceIdentities.Count > 0)
                        {
                            existingResourceIds = resourceReader.GetExistingResourceIds(resourceIdentities);
                        }
                        // The second pass decides each resource's outcome: an error entry,
                        // acceptance, or, if CanImportItem rejects it, silent omission.
                        foreach (var wr in workerResourcesInXml)
                        {
                            // The error object is built for every resource but only added to the
                            // result on one of the two failure paths.
                            SpaPackageItemImportError<ResourceIdentity> importError = new SpaPackageItemImportError<ResourceIdentity>();
                            importError.Identity = wr.Identity;
                            if (CanImportItem(wr.Identity.Id, SpaPackageArtifactType.Resource, spaPackageImportExportData, childPackagesToImport, importOptions))
                            {
                                // existingResourceIds may be null at this point, when the batch
                                // lookup was skipped.
                                bool exists = importExportHelper.IsExistingResourceIdDifferent(
                                    existingResourceIds, wr.Identity.Id, wr.NTName);

                                // A false result records the name-or-id-already-exists error with
                                // Identity.Name and moves to the next resource, so the email
                                // branch below is not reached.
                                if (!exists)
                                {
                                    importError.Error = new ImportErrorsInfo();
                                    importError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.SpaPackage_NameOrIdAlreadyExists), wr.Identity.Name));
                                    spaPackageImportResult.Resources.Add(importError);
                                    continue;
                                }
                                else if (String.IsNullOrWhiteSpace(wr.EmailAddress))
                                {
                                    validWorkerResources.Add(wr);
                                }

                                // exists is always true when this line runs, because the false
                                // case already continued, so only the email test decides this
                                // branch.
                                if (!String.IsNullOrWhiteSpace(wr.EmailAddress) && exists)
                                {
                                    // A resource with an email is accepted only if the repository
                                    // allows that address for this resource id.
                                    if (!resourceReader.CanResourceBeAddedOrUpdatedWithSameEmail(wr.EmailAddress, wr.Identity.Id))
                                    {
                                        importError.Error = new ImportErrorsInfo();
                                        // The resource name is appended to the message text rather
                                        // than substituted into it.
                                        importError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.User_Email_Exists) + wr.Identity.Name));
                                        spaPackageImportResult.Resources.Add(importError);
                                    }
                                    else
                                    {
                                        // Email resources are added through AddUniqueDataItem,
                                        // while the no-email branch above uses plain Add.
                                        validWorkerResources.AddUniqueDataItem(wr);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The result holds only resources that passed CanImportItem and both checks; every
            // rejection is already recorded in spaPackageImportResult.Resources.
            return validWorkerResources;
        }

        /// <summary>
        /// This method does common processing of the different checklists data categories
        /// </summary>
        /// <param name="resource">A current resource login credientials</param>
        /// <param name="exportedChecklistData">The different Checklist data values (checklist categories, checklist items and checklist template) to import into the repository</param>
        /// <param name="importOptions">Import specific options which include the list of the organization objects to save</param>
        /// <param name="spaPackageImportResult">The result to inform user about the status of the import operation</param>
        /// <param name="spaPackageImportExportData">The results of the import operation for this package</param>
        /// <param name="childPackagesToImport">Provides a collection of all the spa-packages to import so that we don't need to include non-published data in this packager>.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public void InternalImportChecklistData(
            ResourceIdentity resource, SpaExportedItemCollection exportedChecklistData,
            SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // The result object must be non-null because both template phases add errors to it.
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            if (importOptions != null && exportedChecklistData != null && exportedChecklistData.Count > 0 && spaPackageImportExportData != null)
            {
                // The category reader is shared by every category check for the template items and
                // templates below.
                CategoryReader categoryReader = new CategoryReader();
                // Only the first exported item is parsed, so all checklist items and templates
                // must come from that one XML document.
                var checklistData = (ChecklistsData)XmlConverter.ConvertFromXml(exportedChecklistData[0].Xml, typeof(ChecklistsData));
                
                // Standalone checklist items are imported only when the options carry a
                // checklist-item selection; a null selection skips this phase even if the XML
                // contains items.
                if (importOptions.ChecklistItems != null)
                {
                    foreach (var checklistItem in checklistData.ChecklistItems)
                    {
                        if (CanImportItem(checklistItem.Identity.Id, SpaPackageArtifactType.ChecklistItem, spaPackageImportExportData, childPackagesToImport, importOptions))
                        {
                            // Each standalone item is imported under its own category id.
                            ImportChecklistItem(
                                checklistItem, spaPackageImportResult, resource, importOptions,
                                checklistItem.Category.Id);
                        }
                    }
                }

                // Templates are processed after standalone items, so items saved above are already
                // in spaPackageImportResult.ChecklistItems when templates check that list.
                if (importOptions.CheckLists != null)
                {
                    foreach (var checklistTemplate in checklistData.ChecklistTemplates)
                    {
                        // isValidItem is reset for each template and becomes false if any of its
                        // embedded items fails or is skipped.
                        var isValidItem = true;
                        if (CanImportItem(checklistTemplate.Identity.Id, SpaPackageArtifactType.ChecklistTemplate, spaPackageImportExportData, childPackagesToImport, importOptions))
                        {
                            // validate and import items in the checklist template
                            if (checklistTemplate.ChecklistItems != null)
                            {
                                // An item failure does not end this loop, because the catch below
                                // handles it and the loop moves on to the next item. Only the two
                                // break statements stop it early.
                                foreach (var checklistItemInTemplate in checklistTemplate.ChecklistItems)
                                {
                                    try
                                    {
                                        // import the checklist item only if it doesn't exist
                                        if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == checklistItemInTemplate.Category.Id) == -1)
                                        {
                                            // This branch runs only when the item's category is
                                            // not among the categories already recorded in the
                                            // result.
                                            CategoryIdentity categoryIdentity = new CategoryIdentity();

                                            // An item with no category id is given a fixed id, and
                                            // this changes the item's Category object in place.
                                            if (string.IsNullOrEmpty(checklistItemInTemplate.Category.Id))
                                            {
                                                // for SPA imports we are using hard coded guid as the id since identity is
                                                // mandatory for checklist item and we use identity when importing checklist item as
                                                // part of the checklist template
                                                checklistItemInTemplate.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                                            }

                                            // The id, whether original or substituted, must exist
                                            // in the repository or the item is rejected.
                                            categoryIdentity.Id = checklistItemInTemplate.Category.Id;

                                            if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                            {
                                                isValidItem = false;
                                                // Setting isValidItem before throwing matters: the
                                                // catch below handles the exception, so this flag is
                                                // what later fails the whole template.
                                                throw ExceptionHandler.CreateUserException(ErrorCode.Invalid_Category_Identity, null);
                                            }

                                            // An item id already present in the result's checklist
                                            // items is not saved again. It instead marks the
                                            // template invalid and stops processing its remaining
                                            // items.
                                            if (spaPackageImportResult.ChecklistItems.FindIndex(x => x.Identity.Id == checklistItemInTemplate.Id) == -1)
                                            {
                                                // importOptions.OverwriteNonVersionedItems is passed
                                                // through, and the save records its outcome in
                                                // spaPackageImportResult.
                                                importExportHelper.SaveChecklistItem(checklistItemInTemplate, resource, importOptions.OverwriteNonVersionedItems, spaPackageImportResult);
                                            }
                                            else
                                            {
                                                isValidItem = false;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // An item whose category is already in the result's
                                            // category list is not saved, and the template is
                                            // marked invalid.
                                            isValidItem = false;
                                            break;
                                        }
                                    }
                                    catch (UserException ex)
                                    {
                                        // The error identity is a new object that copies only the
                                        // item's id and name.
                                        SpaPackageItemImportError<ChecklistItemIdentity> importError = new SpaPackageItemImportError<ChecklistItemIdentity>();
                                        importError.Identity = new ChecklistItemIdentity { Id = checklistItemInTemplate.Identity.Id, Name = checklistItemInTemplate.Identity.Name };
                                        // Only Invalid_Category_Identity is recorded; any other
                                        // UserException raised by the save is caught and the loop
                                        // continues without a result entry.
                                        switch (ex.ErrorCode)
                                        {
                                            //Import error in case of SPA packages with Checklist template but not Checklist item.
                                            case ErrorCode.Invalid_Category_Identity:
                                                importError.Error = new ImportErrorsInfo();
                                                importError.Error.Errors.Add(string.Format(
                                                    CultureInfo.InvariantCulture,
                                                    ErrorStrings.GetErrorString(ErrorCode.SPAPACKAGE_VALID_CHECKLISTITEM_MISSING)));
                                                spaPackageImportResult.ChecklistItems.Add(importError);
                                                break;
                                        }
                                    }
                                }
                            }

                            // The template-level checks run in a fixed order: invalid items, then
                            // an existing template, then the category. The first check that fails
                            // decides the error reported.
                            try
                            {
                                // For example, suppose a template has two items and the first has
                                // an unknown category. That item gets a checklist-item error and
                                // the second may still be saved, but this throw then stops the
                                // template from being saved.
                                if (!isValidItem)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.SPAPACKAGE_VALIDCHECKLIST_MISSING, null, checklistTemplate.Identity.Name);
                                }

                                // import the list only if it doesn't exist
                                var checkListReader = new ChecklistReader();
                                // The existence check is scoped by the template's category id as
                                // well as its identity.
                                if (checkListReader.DoesChecklistTemplateExist(checklistTemplate.Identity, checklistTemplate.Category.Id))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.Checklist_Already_Exists, null, checklistTemplate.Identity.Name);
                                }

                                // The template is saved only when its category is not already
                                // recorded in the result; if the category is recorded, the
                                // template is neither saved nor reported.
                                if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == checklistTemplate.Category.Id) == -1)
                                {
                                    CategoryIdentity categoryIdentity = new CategoryIdentity();
                                    categoryIdentity.Id = checklistTemplate.Category.Id;

                                    // Unlike the items above, a template with an empty category id
                                    // gets no substitute and is checked as it is.
                                    if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.Invalid_Category_Identity, null);
                                    }

                                    // The save uses the same overwrite option and result object as
                                    // the item saves.
                                    importExportHelper.SaveChecklistTemplate(checklistTemplate, resource, importOptions.OverwriteNonVersionedItems, spaPackageImportResult);
                                }
                            }
                            catch (UserException ex)
                            {
                                SpaPackageItemImportError<ChecklistTemplateIdentity> importError = new SpaPackageItemImportError<ChecklistTemplateIdentity>();
                                importError.Identity = checklistTemplate.Identity;
                                // The template error type is chosen from the exception's error
                                // code.
                                switch (ex.ErrorCode)
                                {
                                    // An existing template is reported with the package-specific
                                    // already-exists message, formatted with the template name.
                                    case ErrorCode.Checklist_Already_Exists:
                                        importError.Error = new ImportErrorsInfo();
                                        importError.Error.Errors.Add(string.Format(
                                            CultureInfo.InvariantCulture,
                                            ErrorStrings.GetErrorString(ErrorCode.SPAPACKAGE_CHECKLIST_ALREADY_EXISTS),
                                            checklistTemplate.Identity.Name));
                                        spaPackageImportResult.CheckLists.Add(importError);
                                        break;

                                    //Import error in case of SPA packages with Checklist template but not Checklist item.
                                    case ErrorCode.Invalid_Category_Identity:
                                        importError.Error = new ImportErrorsInfo();
                                        importError.Error.Errors.Add(string.Format(
                                            CultureInfo.InvariantCulture,
                                            ErrorStrings.GetErrorString(ErrorCode.SPAPACKAGE_VALID_CHECKLISTITEM_MISSING)));
                                        spaPackageImportResult.CheckLists.Add(importError);
                                        break;
                                    // Any other code, including the invalid-items exception thrown
                                    // above, is reported with the exception's own message.
                                    default:
                                        importError.Error = new ImportErrorsInfo();
                                        importError.Error.Errors.Add(ex.Message);
                                        spaPackageImportResult.CheckLists.Add(importError);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
