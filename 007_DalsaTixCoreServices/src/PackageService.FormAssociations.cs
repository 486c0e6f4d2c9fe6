/*
 * Collects the resources that forms or form templates depend on, for putting them into a package.
 * For each requested id it loads the form. When a merge package asks for form associations, it
 * scans the form for the queries, lookups, entities, currency codes, data models, images, folder
 * and document types, business rules, custom services, work types, capture layouts, categories and
 * session variables it uses, and records their identities in the shared SpaPackageData. The shared
 * associationsRead collection marks visited ids. Missing forms, folder types and document groups
 * become MissingAssociations warnings, and other UserExceptions propagate. Processes and further
 * forms found along the way are handed to GetProcessAssociations and GetAssociatedFormsData.
 */
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Server;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Variables;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;

namespace DalsaTix.Core.Services
{
    #region Package Export service

    /// <summary>
    /// Exports Package resource datafiles
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IPackageService
    {
        #region Private methods

        /// <summary>
        /// Walks every id in packageItem.ItemIds and fills spaPackageData with what each form or
        /// template depends on. isFormTemplate picks whether ids are read as forms or as templates.
        /// The forms and formTemplates arguments are used only to build warnings when a read fails.
        /// Collections declared before the loop keep growing across items: formIdentities, the
        /// three process-id collections, folderTypes and categoryIds. Lookups, business rules,
        /// custom services, document groups and scan profiles start empty for each item. Related
        /// work is pushed to other association readers, so associationsRead and spaPackageData are
        /// shared across the whole walk.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        private void GetFormAssociations(SpaPackageData spaPackageData,
            SpaPackageItem packageItem,
            ResourceIdentity resourceIdentity,
            StringCollection associationsRead,
            ItemAssociationsOptions itemAssociations,
            FormIdentityCollection forms = null,
            FormTemplateIdentityCollection formTemplates = null,
            bool isFormTemplate = false)
        {
            // These readers and exporters are created once per call and reused for every item in
            // the loop.
            FormImporterExporter formImporterExporter = new FormImporterExporter(resourceIdentity);
            FormReader formReader = new FormReader();
            ServerReader serverReader = new ServerReader();
            VariableReader variableReader = new VariableReader();
            CaptureConfigurationReader captureReader = new CaptureConfigurationReader();
            ProcessesImporterExporter procImporterExporter = new ProcessesImporterExporter(resourceIdentity);
            SpaPackageItemAssociations spaPackageItemAssociation = new SpaPackageItemAssociations();
            // Holds forms found through folder types, document groups, redirect actions and nested
            // form references, gathered across all items and passed to GetAssociatedFormsData at
            // the end of each iteration.
            FormIdentityCollection formIdentities = new FormIdentityCollection();
            // Processes reached through business rules, through custom services (CSProcIdentities)
            // and through form controls or capture types (BRProcIdentities) are kept apart. Each
            // set is later sent to GetProcessAssociations with a different item type.
            ProcessIdentityCollection ProcessIdentityExported = new ProcessIdentityCollection();
            StringCollection categoryIds = new StringCollection();
            ProcessIdentityCollection BRProcIdentities = new ProcessIdentityCollection();
            ProcessIdentityCollection CSProcIdentities = new ProcessIdentityCollection();
            SpaPackageExport spaPackageExport = new SpaPackageExport();
            // Folder types accumulate over all items. As a result, document groups, business rules
            // and regular expressions for a later item are also looked up over the folder types
            // loaded for earlier items.
            FolderTypeCollection folderTypes = new FolderTypeCollection();
            ProcessIdentityCollection postValProcIdentities = new ProcessIdentityCollection();
            QueryInfoCollection queryInfos = new QueryInfoCollection();
            // This is declared outside the loop, so an id skipped as already read leaves the
            // previous item's form here. It is only read inside the association block, which
            // always follows a fresh load.
            Form form = null;

            foreach (string item in packageItem.ItemIds)
            {
                // An id already in associationsRead is not loaded again. The process-association
                // block at the end of the loop still runs for it.
                if (!associationsRead.Contains(item))
                {
                    // These collections are per item and start empty for each new form, unlike the
                    // accumulators declared before the loop.
                    LookupIdentityCollection lookupIdentityCollection = new LookupIdentityCollection();
                    BusinessRuleIdentityCollection bRIdentities = new BusinessRuleIdentityCollection();

                    CustomServiceIdentityCollection customService = new CustomServiceIdentityCollection();

                    DocumentGroupCollection documentGroupCollection = new DocumentGroupCollection();

                    ScanVrsProfileIdentityCollection scanVrsProfileIdentityCollection = new ScanVrsProfileIdentityCollection();

                    // The id is marked as read before the form is loaded, so a form that refers
                    // back to itself, directly or through another resource, stops here instead of
                    // being read again. The id stays marked even if the load below fails.
                    associationsRead.AddUniqueString(item);

                    FormTemplate formTemplate = null;

                    FormTemplateIdentity formTemplateIdentity = new FormTemplateIdentity { Id = item };
                    FormIdentity formIdentity = new FormIdentity { Id = item };

                    try
                    {
                        // On the template path the template's FormData is used as the form, so the
                        // association scan below treats both kinds alike. Only the identity
                        // recorded in the package differs.
                        if (!isFormTemplate)
                        {
                            form = formReader.GetForm(formIdentity, false);
                            spaPackageData.Forms.AddUniqueForm(form.FormIdentity);
                        }
                        else
                        {
                            formTemplate = formReader.GetFormTemplate(formTemplateIdentity);
                            form = formTemplate.FormData;
                            spaPackageData.FormTemplates.AddUniqueForm(formTemplate.Identity);
                        }
                    }
                    catch (UserException ex)
                    {
                        // A missing form or template becomes a warning, and continue skips this
                        // item. That also skips the process-association block for this iteration.
                        // Any other UserException aborts the whole call.
                        if ((int)ex.ErrorCode == (int)ErrorCode.FormDoesNotExist)
                        {
                            // The warning is built from the caller's whole form collection,
                            // not from this item alone.
                            AddPackageAssociationWarningsForForms(spaPackageData, forms, ex);
                            continue;
                        }
                        else if ((int)ex.ErrorCode == (int)ErrorCode.FormTemplateDoesNotExist)
                        {
                            AddPackageAssociationWarningsForFormTemplates(spaPackageData, formTemplates, ex);
                            continue;
                        }
                        else
                        {
                            throw;
                        }
                    }

                    #region Form Associations

                    // Associations are gathered only for merge packages whose options ask for form
                    // associations. For other package types, only the form or template identity
                    // recorded above is kept.
                    if (itemAssociations.SpaPackageType == SpaPackageType.MergePackage && itemAssociations.ShowFormAssociations)
                    {
                        // queryInfos is replaced for each item. A query is added only when no
                        // query with the same Identity.Id is already in the package, so a query
                        // shared by two forms is stored once.
                        queryInfos = spaPackageItemAssociation.GetQueryUsedInFormControls(form);
                        if (queryInfos.Count > 0)
                        {
                            foreach (QueryInfo info in queryInfos)
                            {
                                if (spaPackageData.Queries.FirstOrDefault(query => { return query.Identity.Id == info.Identity.Id; }) == null)
                                {
                                    spaPackageData.Queries.Add(info);
                                }
                            }
                        }

                        // The full set of entity definitions, with their data, is fetched from the
                        // server in XML form for every form item. The entity searches below match
                        // the form's references against this set.
                        SPPEntityDefinitionsIdentity entityDefinitionsIdentities = new SPPEntityDefinitionsIdentity();
                        entityDefinitionsIdentities.UseEntityIdentities = false;
                        entityDefinitionsIdentities.RetrieveEntityData = true;
                        SPPEntityDefinitionCollection spEntityDefintionCollection = serverReader.GetEntityDefinitions(entityDefinitionsIdentities, DalsaTix.Core.Model.Enumerations.DataFormat.Xml);

                        spaPackageItemAssociation.GetLookupsUsedInFormControls(form, lookupIdentityCollection);

                        // Only codes found in the server's list are copied, so a code used by a
                        // control but absent on the server is dropped without a warning. For
                        // example, in-use codes X and Y with only X on the server add just X.
                        CurrencyCodeCollection currencyCodesInUse = spaPackageItemAssociation.GetCurrencyCodesUsedInFormControls(form);
                        if (currencyCodesInUse != null && currencyCodesInUse.Count > 0)
                        {
                            CurrencyCodeCollection currencyCodes = serverReader.GetCurrencyCodes();
                            CurrencyCodeCollection finalCollection = new Core.Model.CurrencyCodes.CurrencyCodeCollection();
                            currencyCodesInUse.ForEach(x =>
                            {
                                var currencyCode = currencyCodes.FirstOrDefault(y => y.Code == x.Code);
                                if (currencyCode != null)
                                {
                                    finalCollection.Add(currencyCode);
                                }
                            });
                            spaPackageData.CurrencyCodes.AddRange(finalCollection);
                        }

                        // Global data models are collected from the main form and from its mobile
                        // and tablet variants. Each source is used only when that variant exists
                        // and has form variables.
                        DataModelIdentityCollection dataModelIdentityCollection = new DataModelIdentityCollection();
                        if (form.FormVariables.Count > 0)
                        {
                            dataModelIdentityCollection = spaPackageItemAssociation.GetGlobalDataModelsUsedInForms(form);
                            spaPackageData.DataModels.AddUniqueData(dataModelIdentityCollection);
                        }

                        if (form.MobileForm != null)
                        {
                            if (form.MobileForm.FormVariables.Count > 0)
                            {
                                dataModelIdentityCollection = new DataModelIdentityCollection();
                                dataModelIdentityCollection = spaPackageItemAssociation.GetGlobalDataModelsUsedInForms(form.MobileForm);
                                spaPackageData.DataModels.AddUniqueData(dataModelIdentityCollection);
                            }
                        }
                        if (form.TabletForm != null)
                        {
                            if (form.TabletForm.FormVariables.Count > 0)
                            {
                                dataModelIdentityCollection = new DataModelIdentityCollection();
                                dataModelIdentityCollection = spaPackageItemAssociation.GetGlobalDataModelsUsedInForms(form.TabletForm);
                                spaPackageData.DataModels.AddUniqueData(dataModelIdentityCollection);
                            }
                        }

                        #region Entities
                        {
                            // Entities referenced by form actions and form controls go into one
                            // collection, which is then extended with the entities embedded in
                            // them, all resolved against the server definitions fetched above.
                            // Lookups tied to those entities join the lookups found in controls
                            // and tables before the lookup step runs.
                            SPPEntityDefinitionCollection entityAssociationsInUse = new SPPEntityDefinitionCollection();
                            spaPackageItemAssociation.GetEntitiesUsedInFormAction(form, spEntityDefintionCollection, entityAssociationsInUse);
                            spaPackageItemAssociation.GetEntitiesUsedInFormControl(form, spEntityDefintionCollection, entityAssociationsInUse);
                            spaPackageItemAssociation.GetEmbeddedEntities(entityAssociationsInUse, spEntityDefintionCollection);
                            lookupIdentityCollection.AddUniqueRange(spaPackageItemAssociation.GetLookupsAssociatedWithEntities(entityAssociationsInUse));

                            spaPackageItemAssociation.GetLookupsUsedInFormTable(form, lookupIdentityCollection);

                            #region Lookups

                            if (lookupIdentityCollection != null && lookupIdentityCollection.Count > 0)
                            {
                                // Lookup identities are reduced to plain ids for
                                // GetLookupsAndAddAssociatedCategoriesByItemIds, which receives
                                // the shared associationsRead and the caller's options.
                                StringCollection lookupIds = new StringCollection();
                                foreach (LookupIdentity lookup in lookupIdentityCollection)
                                {
                                    lookupIds.Add(lookup.Id);
                                }

                                GetLookupsAndAddAssociatedCategoriesByItemIds(spaPackageData, lookupIds, associationsRead, itemAssociations);
                            }
                            #endregion

                            // Entity identities are added after the lookup step and use the full
                            // set, including embedded entities.
                            foreach (var spPEntityDefinition in entityAssociationsInUse)
                            {
                                spaPackageData.Entities.AddUniqueDefinitionIdentity(spPEntityDefinition.Identity);
                            }
                        }

                        // Processes called from form controls are added to BRProcIdentities. They
                        // are later exported with the BusinessRuleProcess item type, together with
                        // the processes collected from folder and document types.
                        spaPackageItemAssociation.GetProcessesUsedInFormControls(form, BRProcIdentities);
                        spaPackageData.Navigations.AddUniqueRange(spaPackageItemAssociation.GetNavigationMenuIdsOfForm(form));
                        // Scan profiles from web-capture controls and from form actions are
                        // gathered into one per-item collection before it is added to the package.
                        spaPackageItemAssociation.GetScanProfilesUsedInFormWebCaptureControl(form, scanVrsProfileIdentityCollection);
                        spaPackageItemAssociation.GetScanProfilesUsedInFormActions(form, scanVrsProfileIdentityCollection);
                        spaPackageData.ScanVrsProfiles.AddUniqueData(scanVrsProfileIdentityCollection);

                        // Image names used by the form become image asset identities. Names are
                        // compared before adding, so an image named twice in one form yields one
                        // asset and one item id.
                        var exportedFormInfo = new ExportedFormInfo();
                        formImporterExporter.GetImageInfoFromForm(form, exportedFormInfo);
                        if (exportedFormInfo.ImageAssetsCollection.Count > 0)
                        {
                            SpaPackageItem packageItemImageInfo = new SpaPackageItem
                            {
                                ItemType = SpaPackageItemType.Image,
                                ItemIds = new StringCollection()
                            };
                            AssetIdentityCollection exportedImageIdentities = new AssetIdentityCollection();
                            foreach (string exportedImage in exportedFormInfo.ImageAssetsCollection)
                            {
                                // Skip if already added or exists
                                var assetExists = exportedImageIdentities.Any(a => a.Name == exportedImage);
                                if (!assetExists)
                                {
                                    var assetIdentity = new AssetIdentity { Name = exportedImage, AssetType = AssetType.Image };
                                    exportedImageIdentities.AddUniqueAssetIdentity(assetIdentity);
                                    packageItemImageInfo.ItemIds.AddUniqueString(assetIdentity.Id);
                                }
                            }
                            spaPackageData.Assets.AddUniqueRange(exportedImageIdentities);
                            // GetAssetAssociations gets a new default ItemAssociationsOptions
                            // rather than the caller's options, while still sharing
                            // associationsRead.
                            this.GetAssetAssociations(spaPackageData, packageItemImageInfo, associationsRead, new ItemAssociationsOptions());
                        }
                        #endregion

                        // Forms nested in or linked from this form are only added to
                        // formIdentities here. Their own associations are read later through
                        // GetAssociatedFormsData.
                        formImporterExporter.GetAssociatedForms(form, formIdentities, true);

                        #region Work props

                        // Folder and document type references are split into two identity sets.
                        // Each path below loads the full objects, because their document groups,
                        // forms and rules are read from them.
                        FolderTypeIdentityCollection folderTypeIds = new FolderTypeIdentityCollection();
                        DocumentTypeIdentityCollection documentTypeIds = new DocumentTypeIdentityCollection();
                        spaPackageItemAssociation.GetFolderAndDocumentTypesUsedInForm(form, folderTypeIds, documentTypeIds);

                        if (folderTypeIds != null && folderTypeIds.Count > 0)
                        {
                            spaPackageData.Folders.AddUniqueData(folderTypeIds);
                            foreach (var folderTypeIdentity in folderTypeIds)
                            {
                                // A folder type that no longer exists only adds a warning, and the
                                // loop moves on to the next id. Its id has already been put into
                                // spaPackageData.Folders just above.
                                try
                                {
                                    FolderType folderType = captureReader.GetFolderType(folderTypeIdentity);
                                    folderTypes.AddUniqueFolderType(folderType);
                                }
                                catch (UserException ex)
                                {
                                    if ((int)ex.ErrorCode == (int)ErrorCode.FolderTypeDoesNotExist)
                                    {
                                        AddPackageAssociationWarningsForFolderTypes(spaPackageData, folderTypeIdentity);
                                        continue;
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            }

                            if (folderTypes != null && folderTypes.Count > 0)
                            {
                                // Document groups and forms are derived from the whole folderTypes
                                // collection, including folder types loaded for earlier items.
                                documentGroupCollection.AddUniqueRange(spaPackageExport.GetDocumentGroupInFolderTypes(folderTypes, spaPackageData));

                                FormIdentityCollection formInFolderTypeIdentities = spaPackageExport.GetFormsUsedInFolderTypes(folderTypes);
                                if (formInFolderTypeIdentities != null && formInFolderTypeIdentities.Count > 0)
                                {
                                    formIdentities.AddUniqueRange(formInFolderTypeIdentities);
                                }
                            }
                        }
                        if (documentTypeIds != null && documentTypeIds.Count > 0)
                        {
                            // Nested item identities must be fetched for errors
                            DocumentGroupIdentity documentGroupIdentity = null;
                            DocumentGroup documentGroup = null;
                            foreach (var documentTypeIdentity in documentTypeIds)
                            {
                                // This is reset for each document type so that a warning never
                                // names the group found for the previous type. If
                                // GetDocumentGroupIdentity itself fails, the identity stays null
                                // and the warning helper uses the folder-type message for the
                                // document type.
                                documentGroupIdentity = null;
                                try
                                {
                                    // This will fetch the identity for either system or extraction DG
                                    documentGroupIdentity = captureReader.GetDocumentGroupIdentity(documentTypeIdentity);
                                    // This will return whichever is appropriate, system or extraction
                                    // type group object, with default values for unsupported items
                                    documentGroup = captureReader.GetDocumentGroup(documentGroupIdentity);
                                }
                                catch (UserException ex)
                                {
                                    if ((int)ex.ErrorCode == (int)ErrorCode.DocumentGroupDoesNotExist)
                                    {
                                        // if the returned exception (could be thrown because FolderType doesn't exist or
                                        // DocumentGroup doesn't exist) is DocumentGroupDoesNotExist then need to display the warning message
                                        AddPackageAssociationWarningsForDocumentGroups(spaPackageData, documentGroupIdentity, documentTypeIdentity);
                                        continue;
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                                // The forms lookup runs over the whole document group collection
                                // after every added group. With three document types it runs three
                                // times over a growing collection that also holds the groups taken
                                // from folder types.
                                documentGroupCollection.AddUniqueDocumentGroup(documentGroup);
                                if (documentGroupCollection != null && documentGroupCollection.Count > 0)
                                {
                                    FormIdentityCollection formInDocumentGroupIdentities = spaPackageExport.GetFormsUsedInDocumentGroups(documentGroupCollection);
                                    if (formInDocumentGroupIdentities != null && formInDocumentGroupIdentities.Count > 0)
                                    {
                                        formIdentities.AddUniqueRange(formInDocumentGroupIdentities);
                                    }
                                }
                            }
                        }

                        // Every document group reached through folder types or document types is
                        // recorded as an extraction group.
                        foreach (var documentGroup in documentGroupCollection)
                        {
                            spaPackageData.ExtractionGroups.AddUnique(documentGroup.Identity);
                        }
                        #endregion

                        #region Business rule
                        // Business rules come from form actions and, through the importer, from
                        // the loaded folder types and document groups. That importer call also
                        // receives BRProcIdentities and postValProcIdentities. The rules'
                        // processes go to ProcessIdentityExported for export later in the loop.
                        spaPackageItemAssociation.GetBusinessRulesUsedInFormAction(form, bRIdentities, spaPackageData);
                        spaPackageItemAssociation.GetCustomServicesUsedInforms(form, customService, spaPackageData);
                        bRIdentities.AddUniqueRange(procImporterExporter.GetDocumentAndFolderTypesBusinessRuleIdsAndPostValidatorIds(folderTypes, documentGroupCollection, BRProcIdentities, postValProcIdentities, spaPackageData));
                        if (bRIdentities != null && bRIdentities.Count > 0)
                        {
                            spaPackageData.BusinessRules.AddUniqueRange(bRIdentities);
                            ProcessIdentityExported.AddUniqueRange(spaPackageItemAssociation.GetProcessIdentityFromBusinessRules(bRIdentities));
                        }
                        // Each custom service brings in its identity, the processes it runs
                        // (collected for the CustomServiceProcess export) and the groups it
                        // belongs to.
                        if (customService != null && customService.Count > 0)
                        {
                            spaPackageData.CustomServiceIdentities.AddUniqueRange(customService);
                            //Get custom service processed used in custom service
                            CSProcIdentities.AddUniqueRange(spaPackageItemAssociation.GetProcessIdentityFromCustomServices(customService));
                            spaPackageData.CustomServiceGroupIdentities.AddUniqueRange(spaPackageItemAssociation.GetCustomServiceGroupsFromCustomServices(customService));
                        }
                        // Regular expressions are taken from the same folder types and document
                        // groups that were used for the business rules.
                        spaPackageData.RegularExpressions.AddUniqueRange(spaPackageItemAssociation.GetDocumentAndFolderTypesRegularExpressions(folderTypes, documentGroupCollection));
                        #endregion


                        // Forms targeted by redirect actions are added to formIdentities along
                        // with the other forms to be followed.
                        spaPackageItemAssociation.GetFormUsedInRedirectAction(form, formIdentities);

                        WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection = new WorkQueueDefinitionIdentityCollection();
                        spaPackageItemAssociation.GetWorkTypesUsedInForm(form, workQueueDefinitionIdentityCollection);
                        {
                            if (workQueueDefinitionIdentityCollection != null && workQueueDefinitionIdentityCollection.Count > 0)
                            {
                                spaPackageData.WorkTypes.AddUniqueRange(workQueueDefinitionIdentityCollection);
                            }
                        }

                        // Only form types accepted by IsCaptureCNJOrActivityForm are checked for a
                        // capture control layout, and only when the capture control names one.
                        if (Enums.IsCaptureCNJOrActivityForm(form.FormType))
                        {
                            var formCaptureData = form.GetFormCaptureDataFromCaptureControlInForm();
                            if (formCaptureData.CaptureControlLayoutIdentity != null)
                            {
                                try
                                {
                                    var captureControlLayout = formReader.GetCaptureControlLayout(formCaptureData.CaptureControlLayoutIdentity);
                                    spaPackageData.CaptureControlLayouts.AddUnique(captureControlLayout.Identity);
                                }
                                catch (UserException ex)
                                {
                                    // A missing capture control layout is not turned into a
                                    // warning like a missing form or folder type. It is rethrown
                                    // as a FormObjectReferencesNonExistentCaptureControlLayout
                                    // error carrying the original message and the form's name and
                                    // id, which ends the export.
                                    if ((int)ex.ErrorCode == (int)ErrorCode.CaptureControlLayoutDoesNotExist)
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.FormObjectReferencesNonExistentCaptureControlLayout, null, ex.Message, form.FormIdentity.Name, form.FormIdentity.Id);
                                    }
                                    throw;
                                }
                            }
                        }

                        // The form's category is added first. Then every package category not yet
                        // read, including ones added for earlier items, is queued in categoryIds,
                        // which is kept across items.
                        AddAssociatedCategories(spaPackageData, new CategoryIdentity { Id = form.CategoryId });
                        foreach (CategoryIdentity item2 in spaPackageData.Categories)
                        {
                            if (!associationsRead.Contains(item2.Id))
                            {
                                categoryIds.AddUniqueString(item2.Id);
                            }
                        }
                        // Category associations are followed only when the options ask for them.
                        // GetAssociatedCategories receives the whole queued set each time.
                        if (categoryIds != null && spaPackageData.Categories.Count > 0 && itemAssociations != null && itemAssociations.ShowCategoryAssociations)
                        {
                            GetAssociatedCategories(spaPackageData, categoryIds, resourceIdentity, associationsRead, itemAssociations);
                        }

                        /*
                         * Need to check which session variables are used in form and package them.
                         */
                        var sessionVariablesInUse = form.GetSessionVariablesAssociatedWithForm(FormTargetDevice.All);
                        // All session variables are read, and a variable is kept only when a
                        // variable with the same name is used by the form on any target device.
                        // Matching is by name alone.
                        var sessionVariables = variableReader.GetSessionVariables(null);
                        foreach (var sessionVariable in sessionVariables.Where(x => sessionVariablesInUse.Any(y => y.Name == x.Identity.Name)))
                        {
                            spaPackageData.GlobalVariables.AddUnique(sessionVariable.Identity);
                        }
                    }

                    #endregion Form Associations
                }

                #region Process Associations
                // This block sits inside the loop after the form block, so it runs for every id,
                // including skipped ones. Each time it passes everything gathered so far,
                // including what was gathered for earlier items.
                if (itemAssociations.SpaPackageType == SpaPackageType.MergePackage)
                {
                    if (ProcessIdentityExported != null && ProcessIdentityExported.Count > 0)
                    {
                        // Each process set is wrapped as a SpaPackageItem whose type tells
                        // GetProcessAssociations what kind of process the ids refer to.
                        var ids = new StringCollection();
                        ids.AddUniqueRange(ProcessIdentityExported.Select(a => a.Id));
                        var packageItemProcess = new SpaPackageItem { ItemType = SpaPackageItemType.Process, ItemIds = ids };
                        GetProcessAssociations(spaPackageData, packageItemProcess, resourceIdentity, associationsRead, itemAssociations);
                    }
                    if (CSProcIdentities != null && CSProcIdentities.Count > 0)
                    {
                        var ids = new StringCollection();
                        ids.AddUniqueRange(CSProcIdentities.Select(a => a.Id));
                        var packageItemProcess = new SpaPackageItem { ItemType = SpaPackageItemType.CustomServiceProcess, ItemIds = ids };
                        GetProcessAssociations(spaPackageData, packageItemProcess, resourceIdentity, associationsRead, itemAssociations);
                    }
                    if (BRProcIdentities != null && BRProcIdentities.Count > 0)
                    {
                        var ids = new StringCollection();
                        ids.AddUniqueRange(BRProcIdentities.Select(a => a.Id));
                        var packageItemProcess = new SpaPackageItem { ItemType = SpaPackageItemType.BusinessRuleProcess, ItemIds = ids };
                        GetProcessAssociations(spaPackageData, packageItemProcess, resourceIdentity, associationsRead, itemAssociations);
                    }

                    // Forms found above are followed last, so their associations are read with
                    // associationsRead already holding this form's dependencies.
                    if (formIdentities != null && formIdentities.Count > 0)
                    {
                        GetAssociatedFormsData(spaPackageData, resourceIdentity, associationsRead, formIdentities, itemAssociations);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Records a document group that could not be read as a MissingAssociations entry whose
        /// ItemIds holds formatted warning text rather than an id. When the group identity is
        /// known, the message names the group. When it is null, because the lookup from the
        /// document type failed, the folder-type message naming the document type is used instead.
        /// </summary>
        private void AddPackageAssociationWarningsForDocumentGroups(SpaPackageData spaPackageData, DocumentGroupIdentity documentGroupIdentity, DocumentTypeIdentity documentTypeIdentity)
        {
            var spaPackageItem = new SpaPackageItem
            {
                ItemIds = new StringCollection(),
                ItemType = SpaPackageItemType.DocumentGroup
            };

            if (documentGroupIdentity != null)
            {
                spaPackageItem.ItemIds.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DocumentGroupDetailsDoesNotExist), documentGroupIdentity.Name));
            }
            else
            {
                spaPackageItem.ItemIds.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.FolderTypeDetailsCorrespondingToDocumentTypeDoesNotExist), documentTypeIdentity.Name));
            }

            spaPackageData.MissingAssociations.AddUniqueSpaPackageItemId(spaPackageItem);
        }

        /// <summary>
        /// Records a missing folder type in the same way: a Folder item whose only ItemIds entry is
        /// the FolderTypeDoesNotExist message filled in with the folder type's name.
        /// </summary>
        private void AddPackageAssociationWarningsForFolderTypes(SpaPackageData spaPackageData, FolderTypeIdentity folderTypeIdentity)
        {
            var spaPackageItem = new SpaPackageItem
            {
                ItemIds = new StringCollection(),
                ItemType = SpaPackageItemType.Folder
            };

            spaPackageItem.ItemIds.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.FolderTypeDoesNotExist), folderTypeIdentity.Name));

            spaPackageData.MissingAssociations.AddUniqueSpaPackageItemId(spaPackageItem);
        }
        #endregion
    }
    #endregion
}
