/*
 * Gathers, for each process id in a package item, every artifact that process depends on and
 * records their identities in the shared SpaPackageData. Each id is first checked against and then
 * added to associationsRead, loaded from the repository, and, when the item is a Process, recorded
 * in Processes. The full gathering of variables, forms, checklists, capture configuration,
 * business rules, entities, categories, resources and templates only runs when process
 * associations are requested for a Default package. Skins, case fragments, custom services, used
 * processes, forms and categories found along the way are collected across all ids. After the loop
 * they are resolved by further calls, including calls back into this method, which share
 * associationsRead so that no id is visited twice.
 */
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Checklists;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Scripting;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Processes;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Personas;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.DocumentContainer;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.WorkQueueDefinitions;

namespace DalsaTix.Core.Services
{
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        #region GetProcessAssociations
        /// <summary>
        /// Fills spaPackageData with the associations of every process in packageItem.ItemIds.
        /// associationsRead is both read and written, and it is passed unchanged to every nested
        /// call, so it acts as the visited set for the whole traversal. isExportCall only chooses
        /// which process status is loaded. The calls this method makes back into itself omit that
        /// argument, so processes reached through recursion are always loaded with Live status
        /// only.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void GetProcessAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations, bool isExportCall = false)
        {
            // The readers and importer/exporters are created once per call and reused for every id
            // in the loop. The two importer/exporters are bound to resourceIdentity.
            ProcessReader processReader = new ProcessReader();
            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
            BusinessEventReader businessEventReader = new BusinessEventReader();
            ProcessesImporterExporter processesImporterExporter = new ProcessesImporterExporter(resourceIdentity);
            FormImporterExporter formImporterExporter = new FormImporterExporter(resourceIdentity);
            ResourceReader resourceReader = new ResourceReader();
            PersonaReader personaReader = new PersonaReader();
            CustomActivityTypeReader customActivityTypeReader = new CustomActivityTypeReader();

            // associatedMaps is passed to the category lookup on every iteration, so whatever that
            // lookup stores in it carries over from one process to the next within this call.
            StringCollection associatedMaps = new StringCollection();
            // Declared outside the loop, so its contents persist across processes. It is
            // reassigned only inside the capture branch and is merged into the business-rule
            // identities on every iteration, whether or not it was reassigned for that process.
            BusinessRuleCollection businessRuleCollection = new BusinessRuleCollection();
            // Accumulates business-rule identities for all processes in this call. The whole
            // collection is pushed into spaPackageData.BusinessRules on each iteration, and it is
            // also the source for the case-fragment lookup.
            BusinessRuleIdentityCollection businessRuleIdentityCollection = new BusinessRuleIdentityCollection();
            SpaPackageItemAssociations spaPackageAssociations = new SpaPackageItemAssociations();
            // Collects every process's usedProcesses. After the loop these become a Process item
            // for a nested call, so their own associations are gathered too.
            ProcessIdentityCollection caseFragmentAssociatedCaseProcessIdentityCollection = new ProcessIdentityCollection();
            // Forms found anywhere in the loop, including persona landing pages and capture
            // document groups and folder types. They are resolved once, after the loop, by
            // GetAssociatedFormsData.
            FormIdentityCollection formIdentityCollection = new FormIdentityCollection();
            // Category ids discovered while processing that were not yet in associationsRead.
            // After the loop they drive GetAssociatedCategories.
            StringCollection processedCategories = new StringCollection();
            // Custom services re-expressed as ProcessIdentity values (same Id, Name and Version)
            // so they can be fed back into this method as a CustomService item.
            ProcessIdentityCollection CustomServiceProcessList = new ProcessIdentityCollection();
            // Processes referenced by business rules. After the loop they are walked as a
            // CaseFragment item.
            ProcessIdentityCollection caseFragmentList = new ProcessIdentityCollection();
            // Skins collected across all processes. After the loop their ids form a Skin item for
            // GetSkinAssociations.
            SkinIdentityCollection skinIdentities = new SkinIdentityCollection();
            // Used only for its helpers that pull document groups out of folder types and find
            // forms used by document groups and folder types.
            SpaPackageExport spaPackageProcessExport = new SpaPackageExport();
            // Holds the capture export of the current process. It is reset to null before each
            // export attempt, so a failed export skips the follow-up block.
            CaptureDataExport captureConfigurationExport = null;
            // Document types already sent to the capture export during this call, matched by Id.
            // Each document type is exported at most once per call, even when several processes
            // use it.
            DocumentTypeIdentityCollection documentTypeIds = new DocumentTypeIdentityCollection();

            // Each id goes through the same sequence: the visited check, loading, and then, if
            // enabled, association gathering.
            foreach (string processId in packageItem.ItemIds)
            {
                // Ids already visited, in this call or in any enclosing or earlier nested call,
                // are skipped entirely. This is what ends recursion. For example, if A uses B and
                // B uses A, A is marked first; the nested call for B then finds A in
                // associationsRead and does not revisit it.
                if (!associationsRead.Contains(processId))
                {
                    // These collections are recreated per process, so what one process gathers
                    // does not leak into the next except through the shared collections above.
                    StringCollection checklistTemplateIds = new StringCollection();
                    StringCollection checklistItemIds = new StringCollection();
                    VariableCollection variableCollection = new VariableCollection();
                    ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
                    ClassificationGroupIdentityCollection classificationGroupIdentityCollection = new ClassificationGroupIdentityCollection();
                    ScanVrsProfileIdentityCollection scanVrsProfileIdentityCollection = new ScanVrsProfileIdentityCollection();
                    SeparationProfileIdentityCollection separationProfileIdentityCollection = new SeparationProfileIdentityCollection();
                    PdfGenerationProfileIdentityCollection pdfGenerationProfileIdentityCollection = new PdfGenerationProfileIdentityCollection();
                    FormatterIdentityCollection formatterIdentityCollection = new FormatterIdentityCollection();
                    // Filled with the maps linked to this process and, for a case fragment, its
                    // case definition. It widens the search for custom services, skins, capture
                    // profiles, business rules, entities and categories beyond the process itself.
                    ProcessIdentityCollection usedProcesses = new ProcessIdentityCollection();
                    FieldFormatterCollection fieldFormatterCollection = new FieldFormatterCollection();
                    DocConversionProfileIdentityCollection docConversionProfileIdentityCollection = new DocConversionProfileIdentityCollection();
                    BarcodePatchcodeProfileIdentityCollection barcodePatchcodeProfileIdentityCollection = new BarcodePatchcodeProfileIdentityCollection();
                    // The id is marked before any work, so later nested calls made from this
                    // invocation treat it as done.
                    associationsRead.AddUniqueString(processId);
                    // Only the Id is known here. After loading, the identity is replaced by the
                    // one read from the repository.
                    ProcessIdentity processIdentity = new ProcessIdentity() { Id = processId };
                    DalsaTix.Core.Model.Processes.Process process = new DalsaTix.Core.Model.Processes.Process(processIdentity);

                    // An export call loads the process with status Both; every other call,
                    // including all recursive ones, loads only the Live status.
                    if (isExportCall)
                    {
                        process.LoadFromRepository(ProcessStatusType.Both);
                    }
                    else
                    {
                        process.LoadFromRepository(ProcessStatusType.Live);
                    }

                    // variableCollection is the source for the data models, folder types and
                    // document types gathered further down.
                    variableCollection.AddRange(process.Variables);
                    // Takes the fully loaded identity, with more than the Id, for every later
                    // reader call.
                    processIdentity = process.ProcessIdentity;
                    // The process type is held as a short and compared against ProcessType values
                    // cast the same way.
                    short processType = (short)process.ProcessSummary.ProcessType;

                    // Only Process items register the process itself. Case fragments and custom
                    // services, which are walked under their own item types, are not added to
                    // Processes by this check.
                    if (packageItem.ItemType == SpaPackageItemType.Process)
                    {
                        spaPackageData.Processes.AddUnique(process.ProcessIdentity);
                    }

                    // All association gathering is gated here. When process associations are off,
                    // or the package type is not Default, the loop only marks ids as read and, for
                    // Process items, registers them.
                    if (itemAssociations.ShowProcessAssociations && itemAssociations.SpaPackageType == SpaPackageType.Default)
                    {
                        // Output collections filled by GetServerVariablesAssociatedWithMap. From
                        // them, the local work-type variables are turned into server-variable
                        // identities.
                        VariableCollection localWorkTypeVariables = new VariableCollection();
                        XmlExpressionVariableCollection serverVariables = new XmlExpressionVariableCollection();
                        GroupingCollection groupingCollection = new GroupingCollection();
                        StringCollection customActivityTypeIdCollection = new StringCollection();
                        CategoryCollection categoryCollection = new CategoryCollection();
                        StringCollection businessRuleIdCollection = new StringCollection();
                        StringCollection postValidatorIdCollection = new StringCollection();
                        StringCollection serviceDefinitionIdCollection = new StringCollection();

                        processReader.GetServerVariablesAssociatedWithMap(process.ProcessIdentity, false, customActivityTypeIdCollection, categoryCollection, businessRuleIdCollection, groupingCollection, postValidatorIdCollection, localWorkTypeVariables, serviceDefinitionIdCollection, serverVariables);

                        foreach (Variable serverVariableNode in localWorkTypeVariables)
                        {
                            spaPackageData.ServerVariables.AddUnique(serverVariableNode.Identity);
                        }

                        // Lookups are collected from the variable display properties through a ref
                        // parameter, and merged only if any were found.
                        LookupIdentityCollection lookups = new LookupIdentityCollection();
                        // A work queue definition is registered only when its identity has a
                        // non-empty Id.
                        if (!string.IsNullOrEmpty(process.Data.WorkQueueDefinition.Identity.Id))
                        {
                            spaPackageData.WorkTypes.AddUnique(process.Data.WorkQueueDefinition.Identity);
                        }

                        spaPackageAssociations.GetLookupsUsedInProcessVariables(process.Data.Settings.VariableDisplayPropertiesCollection, ref lookups);
                        if (lookups.Count > 0)
                        {
                            spaPackageData.Lookups.AddUniqueRange(lookups);
                        }

                        // A custom service that names an image file gets that file registered as
                        // an asset of type Asset, keyed by name. Other process types skip this.
                        if (processType == (short)ProcessType.CustomService)
                        {
                            BusinessProcessSettings processSettings = processReader.GetProcessSettings(processIdentity);
                            if (!string.IsNullOrEmpty(processSettings.CustomServiceImageFileName))
                            {
                                AssetIdentity assetIdentity = new AssetIdentity
                                {
                                    Name = processSettings.CustomServiceImageFileName,
                                    AssetType = AssetType.Asset
                                };
                                spaPackageData.Assets.Add(assetIdentity);
                            }
                        }

                        // Both branches fill usedProcesses and the shared business-rule
                        // identities. The flag passed is true only for case definitions.
                        if (processType == (short)ProcessType.CaseDefinition)
                        {
                            processReader.GetAssociatedMapsWithCaseProcess(processIdentity, true, usedProcesses, businessRuleIdentityCollection);
                        }
                        else
                        {
                            processReader.GetAssociatedMapsWithCaseProcess(processIdentity, false, usedProcesses, businessRuleIdentityCollection);
                        }

                        // A case fragment additionally pulls in the case definition it belongs to,
                        // so that definition's skins, custom services and the rest are gathered as
                        // well.
                        if (processType == (short)ProcessType.CaseFragment)
                        {
                            processReader.GetAssociatedCaseDefinitionOfCaseFragment(processIdentity, usedProcesses);
                        }

                        // Local .NET references are copied into identities holding their id, path
                        // and name.
                        DotNetReferenceCollection referenceCollection = processReader.GetProcessLocalDotNetReferences(processIdentity, true);
                        if (referenceCollection.Count > 0)
                        {
                            foreach (DotNetReference reference in referenceCollection)
                            {
                                spaPackageData.DotNetReferences.Add(new DotNetReferenceIdentity()
                                {
                                    ReferenceId = reference.ReferenceInfo.ReferenceId,
                                    ReferencePath = reference.ReferenceInfo.ReferencePath,
                                    ReferenceName = reference.ReferenceInfo.ReferenceName
                                });
                            }
                        }

                        // The empty collection is immediately replaced by the reader's result for
                        // this process, which then has the custom services of every used process
                        // merged into it.
                        CustomServiceCollection customServices = new CustomServiceCollection();
                        customServices = customActivityTypeReader.GetCustomServicesUsedInProcess(processIdentity);
                        foreach (ProcessIdentity caseProcess in usedProcesses)
                        {
                            customServices.AddUniqueRange(customActivityTypeReader.GetCustomServicesUsedInProcess(caseProcess));
                        }

                        // Each custom service is recorded in the package and also queued as a
                        // process, so its own associations are walked after the loop.
                        foreach (CustomService customService in customServices)
                        {
                            spaPackageData.CustomServiceIdentities.AddUnique(customService.Identity);
                            CustomServiceProcessList.AddUnique(new ProcessIdentity() { Id = customService.Identity.Id, Name = customService.Identity.Name, Version = customService.Identity.Version });
                        }

                        // Skins used by this process and its used processes accumulate in
                        // skinIdentities. The accumulated set is pushed into Skins on every
                        // iteration.
                        skinIdentities.AddUniqueRange(processReader.GetSkinsSummary(processIdentity).Select(x => x.SkinIdentity));
                        foreach (ProcessIdentity usedProcess in usedProcesses)
                        {
                            skinIdentities.AddUniqueRange(processReader.GetSkinsSummary(usedProcess).Select(x => x.SkinIdentity));
                        }

                        spaPackageData.Skins.AddUniqueRange(skinIdentities);

                        // Collects the forms used by this process into formIdentityCollection. It
                        // is also given spaPackageData.
                        formImporterExporter.GetAssociatedForms(process, formIdentityCollection, spaPackageData);

                        // Checklist references are looked up only when the process has at least
                        // one variable of type ChecklistValue.
                        if (process.Variables != null)
                        {
                            if (process.Variables.Find(x => x.VariableType == VariableType.ChecklistValue) != null)
                            {
                                processReader.GetChecklistVariablesAssociatedWithMap(processIdentity, checklistTemplateIds, checklistItemIds);
                            }
                        }

                        // For each referenced template, both the template and every item it
                        // contains are registered.
                        if (checklistTemplateIds.Count > 0)
                        {
                            ChecklistReader checklistReader = new ChecklistReader();
                            foreach (ChecklistTemplate checklistTemplateListItem in checklistReader.GetChecklistTemplatesByIdentities(checklistTemplateIds))
                            {
                                spaPackageData.Checklists.AddUniqueTemplateIdentity(checklistTemplateListItem.Identity);
                                foreach (ChecklistItem checklistItem in checklistTemplateListItem.ChecklistItems)
                                {
                                    spaPackageData.ChecklistItems.AddUniqueItemIdentity(checklistItem.Identity);
                                }
                            }
                        }

                        // Checklist items referenced on their own, outside a template, are
                        // resolved and registered separately.
                        if (checklistItemIds.Count > 0)
                        {
                            ChecklistReader checklistReader = new ChecklistReader();
                            foreach (ChecklistItem unusedChecklistItemListItem in checklistReader.GetChecklistItemsByIdentities(checklistItemIds))
                            {
                                spaPackageData.ChecklistItems.AddUniqueItemIdentity(unusedChecklistItemListItem.Identity);
                            }
                        }

                        // Data models are derived from the process's variables.
                        DataModelIdentityCollection dataModelIdentifierCollection = processesImporterExporter.GetDataModelsFromDataObjectVariables(variableCollection);
                        spaPackageData.DataModels.AddUniqueData(dataModelIdentifierCollection);

                        // Everything to do with capture (folders, document types, profiles, the
                        // capture export and what it reveals) runs only for processes that
                        // HasCaptureData accepts.
                        if (HasCaptureData(process))
                        {
                            FolderTypeIdentityCollection folderTypeIdentityCollection = new FolderTypeIdentityCollection();
                            // Folder types whose Id is already in spaPackageData.Folders are
                            // dropped. As a result, folderTypeIdentityCollection, and the capture
                            // export built from it, cover only folder types that are new to the
                            // package.
                            IEnumerable<FolderTypeIdentity> folderTypesDistinctList = processesImporterExporter.GetFolderTypesFromFolderVariables(variableCollection).Where(x => !spaPackageData.Folders.Any(y => y.Id == x.Id));
                            foreach (FolderTypeIdentity folderTypesDistinctItem in folderTypesDistinctList)
                            {
                                folderTypeIdentityCollection.Add(folderTypesDistinctItem);
                            }

                            spaPackageData.Folders.AddUniqueData(folderTypeIdentityCollection);

                            // This list starts from the document variables and is extended below
                            // from the process itself before being filtered.
                            DocumentTypeIdentityCollection documentTypesFromDocumentVariables = processesImporterExporter.GetDocumentTypesFromDocumentVariables(variableCollection);

                            // Capture profiles are gathered from the process and its used
                            // processes into the per-process collections, which are merged into
                            // the package below.
                            processesImporterExporter.GetCaptureProfiles(process, usedProcesses, classificationGroupIdentityCollection, scanVrsProfileIdentityCollection, separationProfileIdentityCollection, pdfGenerationProfileIdentityCollection, docConversionProfileIdentityCollection, barcodePatchcodeProfileIdentityCollection);

                            // Holds only the classification groups not yet in the package, matched
                            // by Id. It stays empty when none are found, and that is what the
                            // capture export receives.
                            ClassificationGroupIdentityCollection classifationGroupIdentityCollectionDistinct = new ClassificationGroupIdentityCollection();
                            if (classificationGroupIdentityCollection != null && classificationGroupIdentityCollection.Count > 0)
                            {
                                IEnumerable<ClassificationGroupIdentity> distinctClassificationGroupIdentityList = classificationGroupIdentityCollection.Where(x => !spaPackageData.ClassificationGroups.Any(y => y.Id == x.Id));
                                if (distinctClassificationGroupIdentityList != null)
                                {
                                    foreach (ClassificationGroupIdentity distinctClassificationGroupIdentity in distinctClassificationGroupIdentityList)
                                    {
                                        classifationGroupIdentityCollectionDistinct.Add(distinctClassificationGroupIdentity);
                                    }
                                }

                                spaPackageData.ClassificationGroups.AddUniqueData(classifationGroupIdentityCollectionDistinct);
                            }

                            if (scanVrsProfileIdentityCollection != null && scanVrsProfileIdentityCollection.Count > 0)
                            {
                                spaPackageData.ScanVrsProfiles.AddUniqueData(scanVrsProfileIdentityCollection);
                            }

                            // Separation profiles with an empty Name are not registered.
                            if (separationProfileIdentityCollection != null && separationProfileIdentityCollection.Count > 0)
                            {
                                foreach (SeparationProfileIdentity separationIdentity in separationProfileIdentityCollection)
                                {
                                    if (!string.IsNullOrEmpty(separationIdentity.Name))
                                    {
                                        spaPackageData.SeparationProfiles.AddUnique(separationIdentity);
                                    }
                                }
                            }

                            if (pdfGenerationProfileIdentityCollection != null && pdfGenerationProfileIdentityCollection.Count > 0)
                            {
                                spaPackageData.PdfGenerationProfiles.AddUniqueData(pdfGenerationProfileIdentityCollection);
                            }

                            if (docConversionProfileIdentityCollection != null && docConversionProfileIdentityCollection.Count > 0)
                            {
                                spaPackageData.DocumentConversionProfiles.AddUniqueData(docConversionProfileIdentityCollection);
                            }

                            if (barcodePatchcodeProfileIdentityCollection != null && barcodePatchcodeProfileIdentityCollection.Count > 0)
                            {
                                spaPackageData.BarcodePatchcodeProfiles.AddUniqueData(barcodePatchcodeProfileIdentityCollection);
                            }

                            // These three calls add to the same document-type list from the
                            // process, so the filtering below sees all of them together.
                            processesImporterExporter.PopulateDocumentTypesFromAcceptDocumentNode(process, documentTypesFromDocumentVariables);
                            processesImporterExporter.PopulateDocumentTypeIdsFromDocumentStateNode(process, documentTypesFromDocumentVariables);
                            processesImporterExporter.PopulateDocumentTypeIdsFromAddDocumentNode(process, documentTypesFromDocumentVariables);

                            // When the process has document process rules, the list is replaced by
                            // the result computed from those rules and the current list.
                            if (process.Data.DocumentProcessRules != null && process.Data.DocumentProcessRules.Count > 0)
                            {
                                documentTypesFromDocumentVariables = processesImporterExporter.GetDocumentTypesFromDocumentContainer(documentTypesFromDocumentVariables, process.Data.DocumentProcessRules);
                            }

                            // Where is lazy, so each element is tested against documentTypeIds at
                            // the moment the loop below reaches it. Because the loop adds to
                            // documentTypeIds as it goes, repeats within this list are dropped as
                            // well. Example: process 1 yields D1 and D2, and process 2 yields D2,
                            // D3, D3; process 2 keeps only D3, once.
                            IEnumerable<DocumentTypeIdentity> distinctListofDocTypes = documentTypesFromDocumentVariables.Where(x => !documentTypeIds.Any(y => y.Id == x.Id));
                            DocumentTypeIdentityCollection documentTypeIdentityCollectionDistinct = new DocumentTypeIdentityCollection();

                            if (distinctListofDocTypes != null)
                            {
                                foreach (DocumentTypeIdentity distinctDocTypeIdentity in distinctListofDocTypes)
                                {
                                    documentTypeIdentityCollectionDistinct.Add(distinctDocTypeIdentity);
                                    documentTypeIds.Add(distinctDocTypeIdentity);
                                }

                                // Clearing the list is done only after the enumeration has
                                // finished. The list is then refilled with just the new document
                                // types, which are what the export receives.
                                documentTypesFromDocumentVariables.Clear();
                                documentTypesFromDocumentVariables.AddRange(documentTypeIdentityCollectionDistinct);
                            }

                            // Reset before the attempt, so that if Export throws, the value stays
                            // null and the follow-up block is skipped.
                            captureConfigurationExport = null;
                            try
                            {
                                // Exports only the new classification groups, the new document
                                // types and the new folder types found for this process.
                                captureConfigurationExport = captureConfigurationReader.Export(classifationGroupIdentityCollectionDistinct, documentTypesFromDocumentVariables, folderTypeIdentityCollection, null, false, false, false);

                                foreach (ClassificationGroup classificationGroup in captureConfigurationExport.ClassificationGroups)
                                {
                                    AddAssociatedCategories(spaPackageData, classificationGroup.Category);
                                }

                                // Only the first capture-solution project matters. Its image is
                                // looked up for this process, registered if it has a non-empty Id,
                                // and the loop stops, so at most one such image is added per
                                // process.
                                foreach (CaptureProjectData captureProjectData in captureConfigurationExport.CaptureProjects)
                                {
                                    if (captureProjectData.ProjectInfo.IsCaptureSolutionProject)
                                    {
                                        AssetIdentity captureSolutionImageIdentity
                                            = new CaptureSolutionReader().GetCaptureSolutionImage(process.ProcessIdentity);
                                        // The null-conditional check skips both a null identity
                                        // and one with an empty Id.
                                        if (!string.IsNullOrEmpty(captureSolutionImageIdentity?.Id))
                                        {
                                            spaPackageData.Assets.Add(captureSolutionImageIdentity);
                                        }

                                        break;
                                    }
                                }
                            }
                            catch (UserException userExp)
                            {
                                // A UserException does not stop the traversal; it becomes package
                                // warnings built from the document types seen so far and this
                                // process's classification groups. The document types remain in
                                // documentTypeIds even though their export failed.
                                AddPackageAssociationWarnings(spaPackageData, documentTypeIds, classificationGroupIdentityCollection, userExp);
                            }

                            if (captureConfigurationExport != null)
                            {
                                // The follow-up work runs only when the export returned at least
                                // one classification group, document group or folder type.
                                if (captureConfigurationExport.ClassificationGroups.Count > 0 || captureConfigurationExport.DocumentGroups.Count > 0 || captureConfigurationExport.FolderTypes.Count > 0)
                                {
                                    DocumentGroupCollection documentGroupCollectionDistinct = new DocumentGroupCollection();
                                    DocumentGroupCollection extractionGroupCollection = new DocumentGroupCollection();
                                    // Document groups not already registered as extraction groups
                                    // are matched by Id. Both collections start with these groups.
                                    // The extraction collection later also receives the groups
                                    // referenced by folder types, while the distinct collection
                                    // stays limited to the export's own new groups for the rule
                                    // and form lookups.
                                    IEnumerable<DocumentGroup> extractionDocumentGroupsDistinctList = captureConfigurationExport.DocumentGroups.Where(x => !spaPackageData.ExtractionGroups.Any(y => y.Id == x.Identity.Id));

                                    if (extractionDocumentGroupsDistinctList != null)
                                    {
                                        foreach (DocumentGroup extractionDocumentGroupItem in extractionDocumentGroupsDistinctList)
                                        {
                                            documentGroupCollectionDistinct.Add(extractionDocumentGroupItem);
                                            extractionGroupCollection.Add(extractionDocumentGroupItem);
                                        }
                                    }

                                    // Business rules and post validators referenced by folder and
                                    // document types are merged into the shared identities.
                                    // processIdentityCollection and spaPackageData are passed
                                    // along as well.
                                    businessRuleIdentityCollection.AddUniqueRange(processesImporterExporter.GetDocumentAndFolderTypesBusinessRuleIdsAndPostValidatorIds(captureConfigurationExport.FolderTypes, documentGroupCollectionDistinct, usedProcesses, processIdentityCollection, spaPackageData, false));

                                    spaPackageData.RegularExpressions.AddUniqueRange(spaPackageAssociations.GetDocumentAndFolderTypesRegularExpressions(captureConfigurationExport.FolderTypes, documentGroupCollectionDistinct));
                                    // Unlike the rule and regular-expression lookups, validators
                                    // are read from all exported document groups, not just the new
                                    // ones.
                                    spaPackageData.FieldValidators.AddUniqueData(spaPackageAssociations.GetDocumentAndFolderTypesValidators(captureConfigurationExport.FolderTypes, captureConfigurationExport.DocumentGroups));
                                    // Formatters are taken from every validator registered in the
                                    // package so far, not only from this process's validators.
                                    spaPackageData.Formatters.AddUniqueData(spaPackageAssociations.GetFormattersInGlobalValidators(spaPackageData.FieldValidators));
                                    spaPackageData.Formatters.AddUniqueData(spaPackageAssociations.GetDocumentAndFolderTypesDateFormatters(captureConfigurationExport.FolderTypes, captureConfigurationExport.DocumentGroups));
                                    processesImporterExporter.GetFormatterIdentityCollection(captureConfigurationExport, formatterIdentityCollection);
                                    spaPackageData.Formatters.AddUniqueData(formatterIdentityCollection);
                                    spaPackageData.Lookups.AddUniqueRange(processesImporterExporter.GetLookupIdsUsedInDocumentTypeAndFolderTypes(captureConfigurationExport.DocumentGroups, captureConfigurationExport.FolderTypes));
                                    // Replaces businessRuleCollection with the rules found in this
                                    // process's field formatters.
                                    businessRuleCollection = processesImporterExporter.GetBusinessRulesInFieldFormatters(formatterIdentityCollection, fieldFormatterCollection, spaPackageData);

                                    if (captureConfigurationExport.FolderTypes != null && captureConfigurationExport.FolderTypes.Count > 0)
                                    {
                                        // Adds the document groups that are referenced by the
                                        // exported folder types.
                                        extractionGroupCollection.AddUniqueRange(spaPackageProcessExport.GetDocumentGroupInFolderTypes(captureConfigurationExport.FolderTypes, spaPackageData));
                                    }

                                    // Each extraction group is registered together with its
                                    // category.
                                    foreach (DocumentGroup documentGroup in extractionGroupCollection)
                                    {
                                        spaPackageData.ExtractionGroups.AddUnique(documentGroup.Identity);
                                        AddAssociatedCategories(spaPackageData, documentGroup.Category);
                                    }

                                    foreach (FolderType folderTypeItem in captureConfigurationExport.FolderTypes)
                                    {
                                        AddAssociatedCategories(spaPackageData, folderTypeItem.Category);
                                    }

                                    // Flattens the document types of every extraction group and
                                    // keeps only template images that are non-null and have a
                                    // non-empty Id.
                                    var docTypeTemplateImages = extractionGroupCollection
                                        .SelectMany(docGroup => docGroup.DocumentTypes,
                                            (docGroup, docType) => new { docGroup, docType })
                                        .Where(a => a.docType.TemplateImage != null
                                            && !string.IsNullOrEmpty(a.docType.TemplateImage.Id))
                                        .Select(a => a.docType.TemplateImage);

                                    spaPackageData.Assets.AddUniqueRange(docTypeTemplateImages);

                                    // Forms used by the new document groups and by the folder
                                    // types are queued for the form pass after the loop.
                                    formIdentityCollection.AddUniqueRange(spaPackageProcessExport.GetFormsUsedInDocumentGroups(documentGroupCollectionDistinct));
                                    formIdentityCollection.AddUniqueRange(spaPackageProcessExport.GetFormsUsedInFolderTypes(captureConfigurationExport.FolderTypes));
                                }
                            }
                        }

                        // Rules found in field formatters are merged into the identity collection.
                        // This includes a collection left over from an earlier process when this
                        // one did not reassign it.
                        foreach (BusinessRule businessRuleItem in businessRuleCollection)
                        {
                            businessRuleIdentityCollection.AddUnique(businessRuleItem.Identity);
                        }

                        businessRuleIdentityCollection.AddUniqueRange(GetBusinessRuleIdsInDocumentContainer(process));
                        // The add-document lookup receives the package's registered processes
                        // along with the shared rule identities.
                        processesImporterExporter.GetBusinessRuleIdsFromAddDocumentNode(process, spaPackageData.Processes, businessRuleIdentityCollection);

                        // Pushes every business rule gathered so far in this call into the
                        // package.
                        spaPackageData.BusinessRules.AddUniqueRange(businessRuleIdentityCollection);
                        // Processes referenced by the gathered business rules are queued to be
                        // walked as case fragments.
                        caseFragmentList.AddUniqueRange(spaPackageAssociations.GetProcessIdentityFromBusinessRules(businessRuleIdentityCollection));

                        // Entities come from the process and its used processes, and the lookups
                        // of those entities are registered with them.
                        SPPEntityDefinitionCollection entities = spaPackageAssociations.GetEntitiesAssociatedWithProcess(process, usedProcesses);
                        if (entities != null && entities.Count > 0)
                        {
                            foreach (DalsaTix.Core.Model.Entities.SPPEntityDefinition entity in entities)
                            {
                                spaPackageData.Entities.AddUniqueDefinitionIdentity(entity.Identity);
                            }

                            spaPackageData.Lookups.AddUniqueRange(spaPackageAssociations.GetLookupsAssociatedWithEntities(entities));
                        }

                        // Inside this branch ShowProcessAssociations is already true, so the flag
                        // passed below is always true.
                        bool processCategoriesProcessed = false;
                        if (itemAssociations.ShowProcessAssociations)
                        {
                            processCategoriesProcessed = true;
                        }

                        // Gathers the categories of the process and its associated maps, sharing
                        // associatedMaps across iterations.
                        CategoryCollection processCategories = processesImporterExporter.GetCategoriesOfProcessAndAssociated(process.ProcessIdentity, usedProcesses, associatedMaps, processCategoriesProcessed, false, new StringCollection());

                        foreach (Category processCategory in processCategories)
                        {
                            spaPackageData.Categories.AddUniqueCategory(processCategory.Identity);
                            // Only categories not yet in associationsRead are queued for the
                            // category pass after the loop.
                            if (!associationsRead.Contains(processCategory.Identity.Id))
                            {
                                processedCategories.AddUniqueString(processCategory.Identity.Id);
                            }
                        }

                        // Every work type registered in the package so far, not only this
                        // process's, has its category resolved and added on each iteration.
                        WorkQueueDefinitionReader workQueueDefinitionReader = new WorkQueueDefinitionReader();
                        foreach (WorkQueueDefinitionIdentity taskManagerStudioProcessSupport in spaPackageData.WorkTypes)
                        {
                            CategoryIdentity processCategory = workQueueDefinitionReader.GetCategoryForWorkQueueDefinitionId(taskManagerStudioProcessSupport.Id);
                            spaPackageData.Categories.AddUniqueCategory(processCategory);
                        }

                        EventDefinitionIdentityCollection businessEvents = businessEventReader.GetBusinessEventsUsedInProcess(processIdentity);
                        if (businessEvents != null && businessEvents.Count > 0)
                        {
                            spaPackageData.Events.AddUniqueData(businessEvents);
                        }

                        // Resources linked to the process are read with IncludeRoleMembers. Each
                        // one is registered, and the personas built from them are registered too.
                        MapResources mapResources = resourceReader.GetResourcesAssociatedWithMap(processIdentity, false, false, itemAssociations.IncludeRoleMembers);
                        if (mapResources != null && mapResources.Resources != null && mapResources.Resources.Count > 0)
                        {
                            foreach (DalsaTix.Core.Model.Resources.Resource resource in mapResources.Resources)
                            {
                                spaPackageData.Resources.AddUnique(resource.Identity);
                            }

                            foreach (Persona persona in personaReader.GetPersonaCollection(mapResources.Resources))
                            {
                                spaPackageData.Personas.AddUnique(persona.Identity);
                                // A persona's landing-page form is queued only when the page, its
                                // form and the form's Id are all present.
                                if (persona.LandingPage != null && persona.LandingPage.Form != null && !string.IsNullOrEmpty(persona.LandingPage.Form.Id))
                                {
                                    formIdentityCollection.AddUniqueForm(persona.LandingPage.Form);
                                }
                            }
                        }

                        // Package documents
                        StringCollection documentTemplates = spaPackageAssociations.GetDocumentTemplatesUsedInProcess(process.Nodes);

                        // Template names become Document assets. A name repeated within this
                        // process yields one asset.
                        AssetIdentityCollection documentTemplateIdentities = new AssetIdentityCollection();
                        foreach (string documentTemplate in documentTemplates)
                        {
                            if (!documentTemplateIdentities.Any(a => a.Name == documentTemplate))
                            {
                                documentTemplateIdentities.Add(new AssetIdentity { Name = documentTemplate, AssetType = AssetType.Document });
                            }
                        }

                        spaPackageData.Assets.AddUniqueRange(documentTemplateIdentities);

                        // This process's used processes are queued to be walked as Process items
                        // after the loop.
                        caseFragmentAssociatedCaseProcessIdentityCollection.AddUniqueRange(usedProcesses);
                    }
                }
            }

            // The follow-up passes run only for Default packages, in this order: skins, case
            // fragments, custom services, used processes, forms and categories. Each pass shares
            // associationsRead, so ids handled in an earlier pass or level are skipped.
            if (itemAssociations.SpaPackageType == SpaPackageType.Default)
            {
                // Skin ids are wrapped in a Skin item for GetSkinAssociations.
                if (skinIdentities != null && skinIdentities.Count > 0)
                {
                    StringCollection skinIdentityIds = new StringCollection();
                    skinIdentityIds.AddUniqueRange(skinIdentities.Select(skinIdentity => skinIdentity.Id));
                    SpaPackageItem skinPackageItem = new SpaPackageItem() { ItemType = SpaPackageItemType.Skin, ItemIds = skinIdentityIds };
                    GetSkinAssociations(spaPackageData, skinPackageItem, resourceIdentity, associationsRead, itemAssociations);
                }

                // Case fragments recurse under the CaseFragment item type, so they are not
                // registered in Processes by the item-type check.
                if (caseFragmentList != null && caseFragmentList.Count > 0)
                {
                    StringCollection caseFragmentIds = new StringCollection();
                    caseFragmentIds.AddUniqueRange(caseFragmentList.Select(a => a.Id));
                    SpaPackageItem caseFragmentPackageItem = new SpaPackageItem() { ItemType = SpaPackageItemType.CaseFragment, ItemIds = caseFragmentIds };
                    GetProcessAssociations(spaPackageData, caseFragmentPackageItem, resourceIdentity, associationsRead, itemAssociations);
                }

                // Custom services recurse under the CustomService item type, which likewise keeps
                // them out of Processes.
                if (CustomServiceProcessList != null && CustomServiceProcessList.Count > 0)
                {
                    StringCollection customServiceIds = new StringCollection();
                    customServiceIds.AddUniqueRange(CustomServiceProcessList.Select(a => a.Id));
                    SpaPackageItem customServicePackageItem = new SpaPackageItem() { ItemType = SpaPackageItemType.CustomService, ItemIds = customServiceIds };
                    GetProcessAssociations(spaPackageData, customServicePackageItem, resourceIdentity, associationsRead, itemAssociations);
                }

                // Used processes recurse as Process items, so they are registered in Processes.
                // They are loaded with Live status only, because isExportCall is not passed.
                if (caseFragmentAssociatedCaseProcessIdentityCollection != null && caseFragmentAssociatedCaseProcessIdentityCollection.Count > 0)
                {
                    StringCollection processIds = new StringCollection();
                    processIds.AddUniqueRange(caseFragmentAssociatedCaseProcessIdentityCollection.Select(a => a.Id));
                    SpaPackageItem mapPackageItem = new SpaPackageItem() { ItemType = SpaPackageItemType.Process, ItemIds = processIds };
                    GetProcessAssociations(spaPackageData, mapPackageItem, resourceIdentity, associationsRead, itemAssociations);
                }

                // All forms gathered in the loop are resolved in a single call.
                if (formIdentityCollection != null && formIdentityCollection.Count > 0)
                {
                    GetAssociatedFormsData(spaPackageData, resourceIdentity, associationsRead, formIdentityCollection, itemAssociations);
                }

                // The category pass needs ShowCategoryAssociations and at least one category
                // already in the package.
                if (processedCategories != null && spaPackageData.Categories.Count > 0 && itemAssociations != null && itemAssociations.ShowCategoryAssociations)
                {
                    GetAssociatedCategories(spaPackageData, processedCategories, resourceIdentity, associationsRead, itemAssociations);
                }
            }
        }
        #endregion GetProcessAssociations
    }
}
