/*
 * Exports the capture artifacts a process depends on into XML strings and collections that the
 * caller passes by reference. These include capture profiles, document and folder types,
 * classification groups, capture projects, document type variants, business rules, lookups, global
 * field validators, field formatters, template image assets, tags and connector mappings.
 * ExportCaptureData drives the sequence. GetCaptureDataExport gathers the capture data, then the
 * business rules, validators and formatters that the document and folder types reference are
 * collected, and the capture data reached through formatters is merged back in before anything is
 * serialized. A single XmlData instance is shared by every step, and its Xml is read right after
 * each call that writes it. SPA exports skip most XML strings and pass capture projects to the
 * package helper instead.
 */
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace DalsaTix.Core.ImportExport
{
    public partial class ProcessesImporterExporter : IXmlConvertible
    {
        #region Private Methods

		/// <summary>
		/// The order of calls matters. Business rules are gathered first because the formatter walk
		/// receives and extends brules. Validators come before formatters because the formatters
		/// used inside global validators are included. The formatter merge must finish before
		/// document and folder types are serialized, or the merged groups and types would be left
		/// out. Connector mappings are handled outside the capture-data branch, so they are
		/// exported whenever IncludeExportConnectorMappings is set, even if GetCaptureDataExport
		/// returned null.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
		private void ExportCaptureData(XmlData existingXmlData, Process processDetails, ProcessIdentityCollection associatedProcessCollection,
            VariableCollection processVariableCollection, StringCollection categoryIds, CategoryCollection categories,
            ProcessExportOptions exportOptions, StringBuilder associatedMapsXml, 
            ref string captureProfilesXml, ref string documentAndFolderTypesXml, ref string captureProjectsXml, 
            ref BusinessRuleCollection brules, ref LookupCollection lookups, ref string formatterXml,
            ref AssetIdentityCollection assets, Stream zippedFileStream, ref string documentTypeVariantsXml, 
            ref string connectorMappingXml, ref string globalValidatorXml, ref TaggedItemCollection taggedItems)
        {
            // GetCaptureDataExport fills this with the identity of every document type in the
            // exported document groups. It is used again below to export document type variants.
            var documentTypeIdentities = new DocumentTypeIdentityCollection();

            // Get capture data
            var captureDataExport = GetCaptureDataExport(existingXmlData, processDetails, associatedProcessCollection, processVariableCollection, exportOptions, ref captureProfilesXml, zippedFileStream, documentTypeIdentities, true);

            // If this profile has capture data, process it...
            if (captureDataExport != null)
            {                
                // Get business rules used in document and folder types
                GetDocumentAndFolderTypesBusinessRules(existingXmlData, exportOptions, captureDataExport, associatedProcessCollection, associatedMapsXml, ref brules);

                // Get all lookups used in document type and folder types
                lookups = GetLookupsUsedInDocumentTypeAndFolderTypes(captureDataExport);

                //Get field validators referenced in document and folder types
                var fieldValidators = new GlobalFieldValidatorCollection();
                // Fills fieldValidators with the global validators referenced by the folder types
                // and document groups. The same collection is then serialized and also scanned for
                // embedded formatters.
                GetDocumentAndFolderTypesFieldValidators(captureDataExport, fieldValidators);
                // Writes globalValidatorXml even when no validators were found, because the
                // collection passed here is never null.
                UpdateCategoriesAfterValidatorExport(existingXmlData, exportOptions, categoryIds, categories, fieldValidators, ref globalValidatorXml);

                //Get field formatters referenced in document and folder types
                var formatterCollection = new FieldFormatterCollection();
                // These two collections start empty and are filled during the formatter walk with
                // the processes and the capture data reached through formatter business rules.
                // UpdateCaptureDataAfterFormatterExport then merges them.
                var formatterAssociatedProcessCollection = new ProcessIdentityCollection();
                // Holds capture projects, classification groups, document groups and folder types
                // found only through formatters. They are merged into captureDataExport by
                // Identity.Id.
                var formatterCaptureDataExport = new CaptureDataExport();
                GetDocumentAndFolderTypesFormatters(existingXmlData, formatterAssociatedProcessCollection, captureDataExport, exportOptions, brules, formatterCollection, fieldValidators, formatterCaptureDataExport, zippedFileStream);
                
                // Must run before GetAndExportDocumentAndFolderTypesAsXML and
                // GetAndExportClassificationGroup, because it adds the formatter-derived document
                // groups, folder types and classification groups to captureDataExport.
                UpdateCaptureDataAfterFormatterExport(existingXmlData, exportOptions, categoryIds, categories, captureDataExport, formatterCollection, formatterCaptureDataExport, formatterAssociatedProcessCollection, associatedProcessCollection, associatedMapsXml, ref formatterXml);

                // Export document and folder types
                GetAndExportDocumentAndFolderTypesAsXML(existingXmlData, categoryIds, categories, exportOptions, captureDataExport);

                if (!exportOptions.IsSpaExport)
                {
                    // Captures the document and folder type XML that the previous call just wrote
                    // into the shared XmlData.
                    documentAndFolderTypesXml = existingXmlData.Xml;
                }

                // Serializes captureDataExport.ClassificationGroups, including any groups added by
                // the formatter merge.
                GetAndExportClassificationGroup(existingXmlData, captureDataExport.ClassificationGroups, categoryIds, categories, exportOptions);

                if (!exportOptions.IsSpaExport)
                {
                    // Appends rather than assigns, because captureProfilesXml already holds the
                    // profile XML written by GetCaptureDataExport.
                    captureProfilesXml = captureProfilesXml + existingXmlData.Xml;
                }

                // Export capture projects
                if (!exportOptions.IsSpaExport)
                {
                    // Serialized from captureDataExport.CaptureProjects after the formatter merge,
                    // so projects reached through formatters are included.
                    captureProjectsXml = GetCaptureProjectsXml(existingXmlData, exportOptions, captureDataExport);
                }

                if (exportOptions.IsSpaExport)
                {
                    // In an SPA export the project data goes into the shared package helper with
                    // duplicates skipped, instead of into captureProjectsXml.
                    exportOptions.SpaPackageExportHelper.CaptureProjectDataCollection.AddUniqueData(captureDataExport.CaptureProjects);
                }

                // Export document type variants
                if (!exportOptions.IsSpaExport)
                {
                    // Uses the document type identities that GetCaptureDataExport collected from
                    // the exported document groups.
                    documentTypeVariantsXml = GetDocumentTypeVariants(documentTypeIdentities, existingXmlData, exportOptions);
                }

                // Get the template image assets
                var templateImages = from docGroup in captureDataExport.DocumentGroups
                                      from docType in docGroup.DocumentTypes
                                      select new { docGroup, docType }
                         into a
                                      where a.docType.TemplateImage != null && !string.IsNullOrEmpty(a.docType.TemplateImage.Id)
                                      select a.docType.TemplateImage;
                // Only document types whose template image is non-null and has a non-empty Id
                // contribute. AddUniqueRange keeps assets free of duplicates, which matters
                // because the collection is passed by reference and may already hold items.
                assets.AddUniqueRange(templateImages);

                // Get the tags for document types, document groups, classification groups, and folder types
                importExportHelper.GetTagsForArtifacts(taggedItems, null, null, captureDataExport.FolderTypes, captureDataExport.DocumentGroups, captureDataExport.ClassificationGroups, null);
            }
            
            // Connector process mapping
            //Export only when the option is selected
            if (!exportOptions.IncludeExportConnectorMappings)
                return;
            // Receives the mappings for the process and its associated processes. By this point
            // associatedProcessCollection also includes the processes added by the business-rule
            // step.
            var connectorProcessMappingCollection = new ExportConnectorProcessMappingCollection();
            GetAndExportConnectorMappingsAsXML(existingXmlData, exportOptions, associatedProcessCollection, connectorProcessMappingCollection);
            // Appends to the existing string, so mappings from earlier calls with the same ref
            // string are kept.
            connectorMappingXml = connectorMappingXml + existingXmlData.Xml;
        }

        /// <summary>
        /// Returns null when ExportExtractionClassificationData is off, and ExportCaptureData then
        /// skips all capture-specific work. Capture profiles are written to captureProfilesXml in
        /// every case, and that value replaces any earlier one. Document types come from process
        /// variables, accept-document, document-state and add-document nodes, and document
        /// container rules. Folder types come from folder variables only.
        /// </summary>
        private CaptureDataExport GetCaptureDataExport(XmlData existingXmlData, Process processDetails, ProcessIdentityCollection associatedProcessCollection,
            VariableCollection processVariableCollection, ProcessExportOptions exportOptions, ref string captureProfilesXml,
            Stream zippedFileStream, DocumentTypeIdentityCollection documentTypeIdentities, bool detectVersionMismatch)
        {
            // Stays null unless the extraction option is set. A null result makes the caller skip
            // every capture-data step.
            CaptureDataExport captureData = null;

            var documentTypeIdentityCollection = new DocumentTypeIdentityCollection();
            var folderTypeIdentityCollection = new FolderTypeIdentityCollection();
            // Filled by GetAndExportCaptureProfilesAsXML with the classification groups the
            // exported profiles refer to. Skin overrides may be added to it below.
            var classificationGroupIdentityCollection = new ClassificationGroupIdentityCollection();
            GetAndExportCaptureProfilesAsXML(existingXmlData, processDetails, associatedProcessCollection, classificationGroupIdentityCollection, exportOptions);
            // Assigns rather than appends. ExportCaptureData later appends the classification
            // group XML to this value.
            captureProfilesXml = existingXmlData.Xml;

            // Get all document types used in the process.
            documentTypeIdentityCollection = GetDocumentTypesFromDocumentVariables(processVariableCollection);
            // This call and the next two add to the same collection that was built from the
            // document variables.
            PopulateDocumentTypesFromAcceptDocumentNode(processDetails, documentTypeIdentityCollection);
            PopulateDocumentTypeIdsFromDocumentStateNode(processDetails, documentTypeIdentityCollection);
            PopulateDocumentTypeIdsFromAddDocumentNode(processDetails, documentTypeIdentityCollection);

            //Adding the document types obtained from the document container
            if (processDetails.Data.DocumentProcessRules != null && processDetails.Data.DocumentProcessRules.Count > 0)
                documentTypeIdentityCollection = GetDocumentTypesFromDocumentContainer(documentTypeIdentityCollection, processDetails.Data.DocumentProcessRules);

            // Get all folder types used in the process.
            folderTypeIdentityCollection = GetFolderTypesFromFolderVariables(processVariableCollection);

            // Initialize data readers
            var captureReader = new CaptureConfigurationReader();

            // Determine which skinned supporting artifacts are overriden in the skin set
            if (!exportOptions.IsSpaExport && exportOptions.ExportTemplateSkins && processDetails.Data.SupportsSkinning)
            {
                // Only non-SPA exports with template skins enabled on a skinnable process reach
                // this point.
                var skinOverrideClassificationGroupIdentities = GetSkinOverrideClassificationGroups(processDetails, exportOptions);

                if (skinOverrideClassificationGroupIdentities.Count > 0)
                {
                    foreach (var cgId in skinOverrideClassificationGroupIdentities)
                    {
                        // AddUnique prevents a group that already came from the profiles from
                        // being listed twice.
                        classificationGroupIdentityCollection.AddUnique(cgId);
                    }
                }
            }

            // Set version to 0 to remove version from export
            foreach (var cgId in classificationGroupIdentityCollection)
            {
                // Applies to every group, including the skin overrides added above, so it must
                // stay after that block and before the reader Export call.
                cgId.Version = 0;
            }

            // Export capture profile data
            if (exportOptions.ExportExtractionClassificationData)
            {
                // A Git export directs the reader's stream output into a separate MemoryStream, so
                // that content does not go into zippedFileStream.
                if (exportOptions.IsGitExport)
                {
                    Stream gitStream = new MemoryStream();
                    // detectVersionMismatch is passed through unchanged, and ExportCaptureData
                    // always supplies true.
                    captureData = captureReader.Export(classificationGroupIdentityCollection, documentTypeIdentityCollection, folderTypeIdentityCollection, gitStream, detectVersionMismatch, false, exportOptions.ExcludeCaptureProjectTrainingSets);
                }
                else
                {
                    captureData = captureReader.Export(classificationGroupIdentityCollection, documentTypeIdentityCollection, folderTypeIdentityCollection, zippedFileStream, detectVersionMismatch, false, exportOptions.ExcludeCaptureProjectTrainingSets);
                }
			}

			// Document Type Identities - Used for exporting skinned document tempates and validated areas
			var allDocumentTypeIdentities = new DocumentTypeIdentityCollection();
			// Used only to look up a custom zoom for document types that lack one.
			var serverReader = new Server.ServerReader();
			// Each level checks for null and emptiness, so a missing group list, an empty type
			// list or a type without an Identity is skipped. A skipped type is neither recorded
			// nor given a zoom.
			if (captureData != null && captureData.DocumentGroups != null && captureData.DocumentGroups.Count > 0)
			{
				foreach (var dg in captureData.DocumentGroups)
				{
					if (dg.DocumentTypes != null && dg.DocumentTypes.Count > 0)
					{
						foreach (var dt in dg.DocumentTypes)
						{
							if (dt.Identity != null)
							{
								// AddUnique collapses a document type that appears in more than
								// one group into a single identity.
								allDocumentTypeIdentities.AddUnique(dt.Identity);

								if (dt.CustomZoom == null)
								{
									// One server lookup is made per document type whose CustomZoom
									// is null. Types that already carry a zoom keep it.
									dt.CustomZoom = serverReader.GetDocumentTypeCustomZoom(dt.Identity.Id);
								}
							}
						}
					}
				}
			}

			// Adds to the caller's collection, so its earlier contents are kept. Uniqueness holds
			// only within the identities gathered in this call.
			documentTypeIdentities.AddRange(allDocumentTypeIdentities);

			return captureData;
        }

        /// <summary>
        /// Serializes the validators into globalValidatorXml, then adds the category of each
        /// validator whose category is not yet exported to both categories and categoryIds. For
        /// example, with categoryIds {A} and validators in categories A, B and B, category B is
        /// loaded twice and gvCategoryIds becomes {B, B}. Distinct then adds only B, and
        /// AddUniqueCategories keeps categories free of duplicates.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        private void UpdateCategoriesAfterValidatorExport(XmlData existingXmlData, ProcessExportOptions exportOptions, StringCollection categoryIds, 
            CategoryCollection categories, GlobalFieldValidatorCollection fieldValidators, ref string globalValidatorXml)
        {
            //populate the global validators
            if (fieldValidators != null)
            {
                fieldValidators.ConvertToXml(existingXmlData, exportOptions);
                // Read straight after ConvertToXml, because later calls overwrite the shared
                // XmlData.
                globalValidatorXml = existingXmlData.Xml;
            }

            if (fieldValidators != null && fieldValidators.Count > 0)
            {
                //get the categories of global validators
                var globalValidatorCategories = new CategoryCollection();
                var gvCategoryIds = new StringCollection();
                var categoryReader = new CategoryReader();
                foreach (var fieldValidator in fieldValidators)
                {
                    //Export category of global field validators if it is not included in exported categories
                    var categoryExists = categoryIds.FirstOrDefault(item => item == fieldValidator.Category.Id);
                    // FirstOrDefault returns null when the id is absent, and the whitespace check
                    // treats that as a missing category.
                    if (string.IsNullOrWhiteSpace(categoryExists))
                    {
                        globalValidatorCategories.Add(categoryReader.GetCategory(fieldValidator.Category));
                        gvCategoryIds.Add(fieldValidator.Category.Id);
                    }
                }
                AddUniqueCategories(categories, globalValidatorCategories);
                // Updates categoryIds after the loop, so checks within the loop see only the ids
                // that existed before it.
                categoryIds.AddRange(gvCategoryIds.Distinct(new DistinctStringComparer()));
            }
        }

        /// <summary>
        /// Works in four steps. It serializes the formatters, exports the processes reached through
        /// formatter rules, adds the categories the formatters need, and merges the capture data
        /// found through formatters. In each merge, an entry is added only when no entry in
        /// captureDataExport has the same Identity.Id, so existing entries win. For example, if
        /// captureDataExport holds document group X and the formatter data holds X and Y, only Y is
        /// added.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is acceptable")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        private void UpdateCaptureDataAfterFormatterExport(XmlData existingXmlData, ProcessExportOptions exportOptions, StringCollection categoryIds, 
            CategoryCollection categories, CaptureDataExport captureDataExport, FieldFormatterCollection formatterCollection, 
            CaptureDataExport formatterCaptureDataExport, ProcessIdentityCollection formatterAssociatedProcessCollection, 
            ProcessIdentityCollection associatedProcessCollection, StringBuilder associatedMapsXml, ref string formatterXml)
        {
            //Populate the field formatters
            if (formatterCollection != null)
            {                
                formatterCollection.ConvertToXml(existingXmlData, exportOptions);
                // Written whenever the collection is non-null, even if it is empty.
                formatterXml = existingXmlData.Xml;
            }

            //Populate the field formatters process Map business rules
            if (formatterAssociatedProcessCollection != null && formatterAssociatedProcessCollection.Count > 0)
            {
                // Checks only against associatedProcessCollection. Processes that the
                // business-rule step already added there are skipped.
                foreach (var pi in formatterAssociatedProcessCollection)
                {
                    //Export the process only if its identity is not already in the associated process collection
                    if (associatedProcessCollection.FindProcessIdentity(pi) == null)
                    {
                        var associatedProcess = new Process(pi);
                        associatedProcess.LoadFromRepository();
                        associatedProcess.ConvertToXml(existingXmlData, exportOptions);
                        // Each process is serialized into the shared XmlData and appended to the
                        // caller's associated map XML right away.
                        associatedMapsXml.Append(existingXmlData.Xml);
                    }

                }
            }
            // Export the categories if process exporting uses categories
            if (formatterCollection != null && formatterCollection.Count > 0)
            {
                //get the categories of fields, not necessary if we just export the entire category list
                var formatterCategories = new CategoryCollection();
                var catIds = new StringCollection();
                var categoryReader = new CategoryReader();
                foreach (var fieldFormatter in formatterCollection)
                {
                    //Export category of field formatter if it is not included in exported categories
                    var categoryExists = categoryIds.FirstOrDefault(item => item == fieldFormatter.Category.Id);
                    // Uses the same absent-category test as the validator step. A category added
                    // by that step is already in categoryIds and is not loaded again.
                    if (string.IsNullOrWhiteSpace(categoryExists))
                    {
                        formatterCategories.Add(categoryReader.GetCategory(fieldFormatter.Category));
                        catIds.Add(fieldFormatter.Category.Id);
                    }
                }
                AddUniqueCategories(categories, formatterCategories);
                //Update the list of categories that belong to the capture profile
                categoryIds.AddRange(catIds.Distinct(new DistinctStringComparer()));
            }

            if (formatterCaptureDataExport != null)
            {
                //Populate the capture projects
                if (formatterCaptureDataExport.CaptureProjects != null && formatterCaptureDataExport.CaptureProjects.Count > 0)
                {
                    foreach (var projectData in formatterCaptureDataExport.CaptureProjects)
                    {
                        // Matches by the project's identity Id. The project already in
                        // captureDataExport is kept in place of the formatter copy.
                        var projectExists = captureDataExport.CaptureProjects.FirstOrDefault(item => item.ProjectInfo.Identity.Id == projectData.ProjectInfo.Identity.Id);
                        if (projectExists == null)
                        {
                            captureDataExport.CaptureProjects.Add(projectData);
                        }
                    }
                }

                //Populate the classification groups
                if (formatterCaptureDataExport.ClassificationGroups != null && formatterCaptureDataExport.ClassificationGroups.Count > 0)
                {
                    foreach (var classificationGroup in formatterCaptureDataExport.ClassificationGroups)
                    {
                        // Same rule for classification groups: only ids not yet present are added,
                        // and GetAndExportClassificationGroup later serializes them.
                        var classificationGroupExists = captureDataExport.ClassificationGroups.FirstOrDefault(item => item.Identity.Id == classificationGroup.Identity.Id);
                        if (classificationGroupExists == null)
                        {
                            captureDataExport.ClassificationGroups.Add(classificationGroup);
                        }
                    }
                }

                //Populate the document groups
                if (formatterCaptureDataExport.DocumentGroups != null && formatterCaptureDataExport.DocumentGroups.Count > 0)
                {
                    foreach (var documentGroup in formatterCaptureDataExport.DocumentGroups)
                    {
                        // Document groups added here are included in the template image query and
                        // the tag collection in ExportCaptureData, which read captureDataExport
                        // afterwards.
                        var documentGroupExists = captureDataExport.DocumentGroups.FirstOrDefault(item => item.Identity.Id == documentGroup.Identity.Id);
                        if (documentGroupExists == null)
                        {
                            captureDataExport.DocumentGroups.Add(documentGroup);
                        }
                    }
                }

                //Populate the folder types
                if (formatterCaptureDataExport.FolderTypes != null && formatterCaptureDataExport.FolderTypes.Count > 0)
                {
                    foreach (var folderType in formatterCaptureDataExport.FolderTypes)
                    {
                        // Folder types added here are serialized with the other document and
                        // folder types and are tagged in ExportCaptureData.
                        var folderTypeExists = captureDataExport.FolderTypes.FirstOrDefault(item => item.Identity.Id == folderType.Identity.Id);
                        if (folderTypeExists == null)
                        {
                            captureDataExport.FolderTypes.Add(folderType);
                        }                            
                    }
                }
            }
        }

        /// <summary>
        /// Loads each business rule referenced by the folder types and document groups and adds it
        /// to businessRules. Each process those rules depend on is then serialized into
        /// associatedMapsXml and added to associatedProcessCollection. That addition is what lets
        /// the later formatter step recognize these processes as already exported.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        private void GetDocumentAndFolderTypesBusinessRules(XmlData existingXmlData, ProcessExportOptions exportOptions, CaptureDataExport captureDataExport, 
            ProcessIdentityCollection associatedProcessCollection, StringBuilder associatedMapsXml, ref BusinessRuleCollection businessRules)
        {
            var serverRepository = RepositoryFactory.CreateServerRepository();

            //Get business rules and associated process identities
            var brAssociatedProcessIdentityCollection = new ProcessIdentityCollection();
            // brAssociatedProcessIdentityCollection starts empty and is filled here with the
            // processes that the collected rules reference.
            var brIdentities = GetDocumentAndFolderTypesBusinessRuleIdsAndPostValidatorIds(captureDataExport.FolderTypes, captureDataExport.DocumentGroups, associatedProcessCollection, brAssociatedProcessIdentityCollection, null, true);
            foreach (var brIdentity in brIdentities)
            {
                var businessRule = serverRepository.GetBusinessRule(brIdentity, true);
                // AddUniqueRule keeps the ref collection free of repeated rules when several types
                // share one.
                businessRules.AddUniqueRule(businessRule);
            }
            //Export the associated process maps, business rules and sub processes
            //Update the associated process list
            foreach (var pIdentity in brAssociatedProcessIdentityCollection)
            {
                var associatedProcess = new Process(pIdentity);
                associatedProcess.LoadFromRepository();
                associatedProcess.ConvertToXml(existingXmlData, exportOptions);
                associatedMapsXml.Append(existingXmlData.Xml);
                // Added after export, so the formatter step's FindProcessIdentity check skips this
                // process.
                associatedProcessCollection.Add(pIdentity);
            }
        }

        /// <summary>
        /// Collects formatter identities from the global validators first and then from the capture
        /// data, and removes duplicates. It then finds the business rules used by those formatters.
        /// For each rule, GetBusinessRulesAndFormatters extends businessRules, formatterCollection,
        /// formatterAssociatedProcessCollection and formatterCaptureDataExport, which
        /// UpdateCaptureDataAfterFormatterExport reads afterwards.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        private void GetDocumentAndFolderTypesFormatters(XmlData existingXmlData, ProcessIdentityCollection formatterAssociatedProcessCollection, 
            CaptureDataExport captureDataExport, ProcessExportOptions exportOptions, BusinessRuleCollection businessRules, 
            FieldFormatterCollection formatterCollection, GlobalFieldValidatorCollection fieldValidators, 
            CaptureDataExport formatterCaptureDataExport, Stream zippedFileStream)
        {
            var formatterIdentityCollection = new FormatterIdentityCollection();
            var uniqueFormatterIdentityCollection = new FormatterIdentityCollection();
            // Runs first so that formatters used only by global validators are included alongside
            // those used by document and folder types.
            importExportHelper.GetFormattersInGlobalFieldValidators(fieldValidators, formatterIdentityCollection);

            GetFormatterIdentityCollection(captureDataExport, formatterIdentityCollection);

            if (formatterIdentityCollection != null && formatterIdentityCollection.Count > 0)
            {
                // A formatter referenced from both a validator and a field appears once here, so
                // its rules are processed only once.
                uniqueFormatterIdentityCollection.AddUniqueData(formatterIdentityCollection);

                //Get business rules associated with fields
                if (uniqueFormatterIdentityCollection != null && uniqueFormatterIdentityCollection.Count > 0)
                {
                    // formatterCollection is handed to this call and to each per-rule call below.
                    // The caller serializes it afterwards.
                    var businessRuleIdentities = GetBusinessRulesInFieldFormatters(uniqueFormatterIdentityCollection,formatterCollection, null);
                    foreach (var businessRuleIdentity in businessRuleIdentities)
                    {
                        // Every call shares the same output collections and the zipped stream, so
                        // the results from all rules add up in them.
                        GetBusinessRulesAndFormatters(existingXmlData, formatterAssociatedProcessCollection, businessRuleIdentity, businessRules,
                            exportOptions, formatterCollection, formatterCaptureDataExport, zippedFileStream);
                    }
                }
            }
        }
        #endregion      
    }    
}
