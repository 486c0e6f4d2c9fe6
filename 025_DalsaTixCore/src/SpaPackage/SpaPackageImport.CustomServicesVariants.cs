/*
 * Imports custom service groups, custom services, document type variants, data models and currency
 * codes from an SPA package into the current server, writing outcomes into a shared
 * SpaPackageImportResult. Each method reads only the first exported item, deserializes its XML
 * into a typed collection and walks that collection item by item, mostly filtering each item with
 * CanImportItem against the package data, child packages and options. Apart from currency codes
 * and variants, an item is saved only when no category entry in the result has its category id; a
 * category missing from the server is then recorded as a CategoryNotIncluded error. Group import
 * rewrites exported process XML through the group map it obtains. Custom service import reads the
 * group entries written to the result and appends process entries to importOptions.Processes as a
 * side effect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Categories;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>
    /// Contains core functionality for importing SPA package.
    /// </summary>
    public partial class SpaPackageImport
    {        
        /// <summary>
        /// Imports CustomServicesGroups, updates the design time type of custom services of the matching processes
        /// </summary>
        /// <param name="exportedCustomServiceGroups">Exported custom service groups object</param>
        /// <param name="resource">The resource.</param>
        /// <param name="importOptions">Specifies import options.</param>
        /// <param name="spaPackageImportResult">The current SPA package import result.</param>
        /// <param name="spaPackageImportExportData">The SPA package exported data.</param>
        /// <param name="childPackagesToImport">The child packages to be import.</param>
        /// <param name="exportedProcesses">Exported processes</param>
        /// <param name="updatedCustomServiceGroups">Updated custom service groups</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "7#",
        Justification = "This is required as agreed with Arch team")]
        public void InternalImportCustomServiceGroups(SpaExportedItemCollection exportedCustomServiceGroups, ResourceIdentity resource, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport, ExportedProcessCollection exportedProcesses, ref Dictionary<CustomServiceGroup, CustomServiceGroup> updatedCustomServiceGroups)
        {
            ArgumentValidator.ValidateForNotNull("exportedCustomServiceGroups", exportedCustomServiceGroups);
            ArgumentValidator.ValidateForNotNull("importOptions", importOptions);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            // A null spaPackageImportExportData or an empty collection makes the method do
            // nothing.
            if ((exportedCustomServiceGroups != null && exportedCustomServiceGroups.Count > 0)
                & spaPackageImportExportData != null)
            {
                var categoryReader = new CategoryReader();
                // The whole group collection is carried in the XML of the first exported item; any
                // further items in exportedCustomServiceGroups are not read.
                var customServiceGroupCollection = (CustomServiceGroupCollection)XmlConverter.ConvertFromXml(exportedCustomServiceGroups[0].Xml, typeof(CustomServiceGroupCollection));
                foreach (var customServiceGroup in customServiceGroupCollection)
                {
                    // Reset for every group, so the map used for process rewriting reflects only
                    // what SaveCustomServiceGroup produced for the current group; it stays null
                    // when the group is skipped or its save fails.
                    Dictionary<CustomServiceGroup, CustomServiceGroup> customServiceGroupMap = null;
                    // CanImportItem returns a bool, so comparing with false is simply a true test.
                    if (CanImportItem(customServiceGroup.Identity.Id, SpaPackageArtifactType.CustomServiceGroups, spaPackageImportExportData, childPackagesToImport, importOptions) != false)
                    {
                        string categoryId = customServiceGroup.Category.Id;
                        // The group is saved only when no category entry in the result has its
                        // category id; when one does, both the save and the error report are
                        // skipped.
                        if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                        {
                            try
                            {
                                CategoryIdentity categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                // A missing category is raised as a RecordNotFound user exception
                                // so that the catch below records it the same way as a
                                // RecordNotFound thrown by the save itself.
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.RecordNotFound, null);
                                }
                                // The helper may fill customServiceGroupMap through ref and
                                // receives the OverwriteNonVersionedItems option from the import
                                // options.
                                importExportHelper.SaveCustomServiceGroup(resource, customServiceGroup, spaPackageImportResult, ref customServiceGroupMap,
                                                                          importOptions.OverwriteNonVersionedItems);
                            }
                            catch (UserException exception)
                            {
                                var item = new SpaPackageItemImportError<CustomServiceGroupIdentity>
                                {
                                    Identity = customServiceGroup.Identity
                                };
                                // Only RecordNotFound leads to a CategoryNotIncluded entry in the
                                // result; any other user exception is caught and the error item
                                // built above is dropped.
                                if (exception.ErrorCode == ErrorCode.RecordNotFound)
                                {
                                    item.Error = new ImportErrorsInfo();
                                    item.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CategoryNotIncluded)));
                                    spaPackageImportResult.CustomServiceGroups.Add(item);
                                }
                            }
                        }
                        // Process XML is rewritten only when the save produced a map, so skipped
                        // or failed groups leave the exported processes untouched.
                        if ((exportedProcesses != null) && (customServiceGroupMap != null))
                        {
                            foreach (var process in exportedProcesses)
                            {
                                var xmlData = new XmlData(process.Xml);
                                var xPathNavigator = xmlData.XmlDocument.CreateNavigator();
                                xmlData.XmlNode = xPathNavigator;
                                // The navigator sits on the document node, so this selects a root
                                // element named processmaps.
                                var processValueNode = xmlData.XmlNode.SelectSingleNode("processmaps");
                                if (processValueNode != null)
                                {
                                    processValueNode = UpdateDesignTimeTypeOfCustomServiceNode(processValueNode, customServiceGroupMap);
                                }
                                // The rewritten XML replaces the exported process XML in place, so
                                // later process import reads the updated design time types.
                                process.Xml = processValueNode.OuterXml;
                            }
                            // The caller's dictionary is replaced by this group's map through the
                            // ref parameter.
                            updatedCustomServiceGroups = customServiceGroupMap;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports CustomServices
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="exportedCustomServices">Exported custom services</param>
        /// <param name="importOptions">Specifies import options.</param>
        /// <param name="spaPackageImportResult">The current SPA package import result.</param>
        /// <param name="spaPackageImportExportData">The SPA package exported data.</param>
        /// <param name="childPackagesToImport">The child packages to be import.</param>
        public void InternalImportCustomServices(ResourceIdentity resource, SpaExportedItemCollection exportedCustomServices, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            ArgumentValidator.ValidateForNotNull("exportedCustomServices", exportedCustomServices);
            ArgumentValidator.ValidateForNotNull("importOptions", importOptions);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            if ((exportedCustomServices != null && exportedCustomServices.Count > 0) && spaPackageImportExportData != null)
            {
                var categoryReader = new CategoryReader();
                // As with groups, the full custom service collection comes from the first exported
                // item only.
                var customServiceCollection = (CustomServiceCollection)XmlConverter.ConvertFromXml(exportedCustomServices[0].Xml, typeof(CustomServiceCollection));
                foreach (var customService in customServiceCollection)
                {
                    if (CanImportItem(customService.Identity.Id, SpaPackageArtifactType.CustomServices, spaPackageImportExportData, childPackagesToImport, importOptions) != false)
                    {
                        string categoryId = customService.Category.Id;
                        // The group id is read up front for the group check inside the try block.
                        string customServiceGroupId = customService.Identity.Group.Id;
                        if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                        {
                            try
                            {
                                CategoryIdentity categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.RecordNotFound, null);
                                }
                                // The service is saved only when no entry for its group is in the
                                // result's CustomServiceGroups list, which includes the
                                // CategoryNotIncluded entries written by
                                // InternalImportCustomServiceGroups.
                                if (spaPackageImportResult.CustomServiceGroups.FindIndex(x => x.Identity.Id == customServiceGroupId) == -1)
                                {
                                    importExportHelper.SaveCustomService(resource, customService, spaPackageImportResult, true);
                                }
                            }
                            catch (UserException exception)
                            {
                                var item = new SpaPackageItemImportError<CustomServiceIdentity>
                                {
                                    Identity = customService.Identity
                                };
                                // Only RecordNotFound is recorded, as a CategoryNotIncluded error
                                // on the CustomServices list.
                                if (exception.ErrorCode == ErrorCode.RecordNotFound)
                                {
                                    item.Error = new ImportErrorsInfo();
                                    item.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CategoryNotIncluded)));
                                    spaPackageImportResult.CustomServices.Add(item);
                                }
                            }
                        }
                        if (spaPackageImportResult != null)
                        {
                            // check whether a custom service item was imported. This check can be done as the Custom services itself
                            //contains references to its relevant processes
                            var result = spaPackageImportResult.CustomServices.Find(x => x.Identity.Id == customService.Identity.Id);
                            // An entry without a warning, or with any other warning type, still
                            // lets the service go on to process selection below.
                            if ((result != null) && (result.Warning != null))
                            {
                                if (result.Warning.ImportWarningType == ImportWarningType.SpaCustomServiceGroupNotFound)
                                {
                                    // As custom service item was not imported, we skip the import of corresponding process item.
                                    continue;
                                }
                            }

                            // This step also runs when the category check skipped the save; the
                            // process identity copies the custom service's id, name and version so
                            // the matching process is selected through the shared options.
                            var processIdentity = new ProcessIdentity
                            {
                                Id = customService.Identity.Id,
                                Name = customService.Identity.Name,
                                Version = customService.Identity.Version
                            };
                            var processImportOption = new SpaPackageItemImportOptions<ProcessIdentity>
                            {
                                Identity = processIdentity
                            };
                            // importOptions is changed here, so the caller sees the added process
                            // entries after this method returns; existing entries are not checked
                            // for duplicates.
                            importOptions.Processes.Add(processImportOption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports the document type variants.
        /// </summary>
        /// <param name="exportedDocumentTypeVariants">The exported document type variants.</param>
        /// <param name="exportedExtractionGroups">The exported extraction groups</param>
        /// <param name="resource">The resource.</param>
        /// <param name="spaPackageImportResult">The current SPA package import result.</param>
        /// <param name="spaPackageImportExportData">The SPA package exported data.</param>
        /// <param name="childPackagesToImport">The child packages to be import.</param>
        /// <param name="importOptions">Specifies import options.</param>
        /// <param name="documentGroupsToAdd">Extraction groups associated to the exported document type variants</param>
        /// <param name="captureObjectsFailedImport">List with the names of capture objects that failed to import</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Needed")]
        public void InternalImportDocumentTypeVariants(SpaExportedItemCollection exportedDocumentTypeVariants, SpaExportedItemCollection exportedExtractionGroups, ResourceIdentity resource, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport, SpaPackageImportOptions importOptions, DocumentGroupCollection documentGroupsToAdd, List<string> captureObjectsFailedImport)
        {
            List<string> documentTypeIdList = new List<string>();
            // A null spaPackageImportResult or an empty variant collection skips variant import
            // but still runs the association step at the end.
            if (spaPackageImportResult != null && exportedDocumentTypeVariants.Count > 0)
            {
                var exportedVariants = XmlConverter.ConvertFromXml<DocumentTypeVariantCollection>(exportedDocumentTypeVariants[0].Xml);
                // Extraction groups are needed to find which group holds each variant's document
                // type.
                var exportedGroups = XmlConverter.ConvertFromXml<DocumentGroupCollection>(exportedExtractionGroups[0].Xml);

                if (exportedVariants != null && exportedVariants.Count > 0)
                {
                    var documentTypeVariantWriter = new DocumentTypeVariantWriter();
                    foreach (var variant in exportedVariants)
                    {
                        // Flattens every extraction group into group and document type pairs; the
                        // query is rebuilt for each variant.
                        var groupedDocumentTypes = (from docGroup in exportedGroups
                                       from docType in docGroup.DocumentTypes
                                       select new { docGroup, docType });
                        var docTypeResult = from a in groupedDocumentTypes
                                            where a.docType.Identity.Id == variant.DocTypeIdentity.Id
                                            select a.docGroup.Identity.Id;
                        // The id used for the import filter is that of the first extraction group
                        // that contains the variant's document type, not the document type itself.
                        // For example, if groups G1 and G2 both list document type D, a variant of
                        // D is filtered by G1's id.
                        string documentTypeId = docTypeResult.First();

                        if (CanImportItem(documentTypeId, SpaPackageArtifactType.DocumentTypeVariant, spaPackageImportExportData, childPackagesToImport, importOptions) != false)
                        {
                            documentTypeIdList.Add(documentTypeId);
                            // Only a variant whose version is above the highest stored version is
                            // saved; with a stored maximum of 2.0, version 3.0 is saved while 2.0
                            // or 1.5 goes to the else branch and is reported as AlreadyExists.
                            double maxAvailableVersion = DocumentTypeVariantReader.GetMaximumVariantVersion(variant.VariantIdentity);

                            if (variant.VariantIdentity.Version > maxAvailableVersion)
                            {
                                try
                                {
                                    var cachedActivityVariants = new DocumentTypeActivityVariantCollection();
                                    cachedActivityVariants = DocumentTypeVariantReader.GetLatestDocumentTypeActivityVariants(variant.VariantIdentity);
                                    // Activity variants already stored for the latest version are
                                    // merged into the incoming variant through AddUniqueRange
                                    // before the save, so the saved variant carries them.
                                    variant.ActivityVariants.AddUniqueRange(cachedActivityVariants);

                                    documentTypeVariantWriter.SaveDocumentTypeVariant(variant,resource,new DocumentVariantOptions(),true);
                                    
                                    // The new variant is logged for rollback only when the server
                                    // allows solution rollback and the result carries a rollback
                                    // log.
                                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                                    {
                                        spaPackageImportResult.RollbackLog.InitializeNewItems();
                                        spaPackageImportResult.RollbackLog.NewItems.AddUniqueDocumentVariant(variant.VariantIdentity);
                                    }                                    
                                }
                                catch (UserException exception)
                                {
                                    // Save failures are reported through the shared helper with
                                    // the exception's own error code.
                                    AddErrorOrWarningForDocumentTypeVariant(spaPackageImportResult, variant, exception.ErrorCode);
                                }
                            }
                            else
                            {
                                AddErrorOrWarningForDocumentTypeVariant(spaPackageImportResult, variant, ErrorCode.AlreadyExists);
                            }
                        }
                    }
                }
            }
            // This runs on every call, whether or not any variant was imported; groups whose id is
            // listed in captureObjectsFailedImport are left out.
            if (documentGroupsToAdd != null)
            {
                var documentGroupWriter = new CaptureConfigurationWriter();
                documentGroupsToAdd.ForEach(x =>
                {
                    if (!captureObjectsFailedImport.Contains(x.Identity.Id))
                        documentGroupWriter.UpdateAssociatedVariants(x, false);
                });
            }
        }

        /// <summary>
        /// Imports the data models.
        /// </summary>
        /// <param name="exportedDataModels">The exported data models.</param>
        /// <param name="importOptions">Specifies import options.</param>
        /// <param name="spaPackageImportResult">The current SPA package import result.</param>
        /// <param name="spaPackageImportExportData">The SPA package exported data.</param>
        /// <param name="childPackagesToImport">The child packages to be import.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "childPackagesToImport",
         Justification = "required")]
        public void InternalImportDataModels(SpaExportedItemCollection exportedDataModels, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            // Missing options, package data or exported models make the method return without
            // saving anything.
            if (importOptions != null && exportedDataModels != null && exportedDataModels.Count > 0 && spaPackageImportExportData != null)
            {
                var categoryReader = new CategoryReader();
                var dataModelCollection = (DataModelCollection)XmlConverter.ConvertFromXml(exportedDataModels[0].Xml, typeof(DataModelCollection));
                foreach (var dataModel in dataModelCollection)
                {
                    string categoryId = dataModel.Category.Id;
                    // The owner is set to this server for every model, including those the filter
                    // below skips.
                    dataModel.OwnerId = GlobalSettings.ServerId;
                    // The import filter and the category test are combined, so a model is saved
                    // only when CanImportItem allows it and no category entry in the result has
                    // its category id.
                    if ((CanImportItem(dataModel.Identity.Id, SpaPackageArtifactType.DataModel, spaPackageImportExportData, childPackagesToImport, importOptions)) && (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1))
                    {
                        try
                        {
                            CategoryIdentity categoryIdentity = new CategoryIdentity();
                            categoryIdentity.Id = categoryId;
                            if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.RecordNotFound, null);
                            }
                            // The package data is passed by ref, so the helper may replace the
                            // reference that later CanImportItem calls in this loop use.
                            importExportHelper.SaveDataModel(dataModel, spaPackageImportResult, ref spaPackageImportExportData);
                        }
                        catch (UserException exception)
                        {
                            var item = new SpaPackageItemImportError<DataModelIdentity>();
                            item.Identity = dataModel.Identity;
                            // Only RecordNotFound is recorded, as a CategoryNotIncluded error on
                            // the DataModels list; other user exceptions are caught and dropped.
                            if (exception.ErrorCode == ErrorCode.RecordNotFound)
                            {
                                item.Error = new ImportErrorsInfo();
                                item.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CategoryNotIncluded)));
                                spaPackageImportResult.DataModels.Add(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports the currency codes.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="exportedCurrencyCodes">The exported currency codes.</param>
        /// <param name="importOptions">Specifies import options.</param>
        /// <param name="spaPackageImportResult">The current SPA package import result.</param>
        /// <param name="spaPackageImportExportData">The SPA package exported data.</param>
        /// <param name="childPackagesToImport">The child packages to be import.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "childPackagesToImport",
         Justification = "required")]
        public void InternalImportCurrencyCodes(ResourceIdentity resource, SpaExportedItemCollection exportedCurrencyCodes, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // Currency codes go through no CanImportItem filter and no category check, and
            // childPackagesToImport is not used.
            if (importOptions != null && exportedCurrencyCodes != null && exportedCurrencyCodes.Count > 0 && spaPackageImportExportData != null)
            {
                var currencyCollection = (CurrencyCodeCollection)XmlConverter.ConvertFromXml(exportedCurrencyCodes[0].Xml, typeof(CurrencyCodeCollection));
                foreach (var currency in currencyCollection)
                {
                    // Every currency in the collection is saved, with the overwrite option and the
                    // shared result handed to the helper.
                    importExportHelper.SaveCurrencyCodes(resource, currency, importOptions.OverwriteNonVersionedItems, spaPackageImportResult);
                }
            }
        }
    }
}
