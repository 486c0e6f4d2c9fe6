namespace DalsaTix.Core.SpaPackage
{
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Capture;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using Model;
    using Model.Capture.ManageConfigurableKeys;
    using Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Common;

    public partial class SpaPackageExport
    {
        /// <summary>
        /// Gets the document and folder formatters associated with the SPA package.
        /// </summary>
        /// <param name="spaPackageExportHelper">The SPA package export helper.</param>
        public void GetDocumentAndFolderTypesFormatters(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                if (spaPackageExportHelper.ExtractionGroups.Count > 0 || spaPackageExportHelper.FolderTypes.Count > 0)
                {
                    FormatterIdentityCollection formatterIdentityCollection = new FormatterIdentityCollection();
                    FormatterIdentityCollection formatterIds = new FormatterIdentityCollection();
                    FieldFormatterCollection allFormatters = new FieldFormatterCollection();

                    // Get all Formatters Associated with DocumentGroups
                    this.GetFormatterIdentityCollectionOfDocumentGroups(spaPackageExportHelper.ExtractionGroups, formatterIdentityCollection);

                    // Get all Formatters Associated with Folder Types
                    this.GetFormatterIdentityCollectionOfFolderTypes(spaPackageExportHelper.FolderTypes, formatterIdentityCollection);

                    // Get all Formatters Associated with Global Field Validators 
                    this.importExportHelper.GetFormattersInGlobalFieldValidators(spaPackageExportHelper.FieldValidators, formatterIdentityCollection);
                    // Formatter ids are gathered from document groups, folder types and global
                    // field validators before this check, so the validators must already be loaded
                    // on the helper when this runs.
                    if (formatterIdentityCollection != null && formatterIdentityCollection.Count > 0)
                    {
                        // Adds only if not in list.
                        formatterIds.AddUniqueData(formatterIdentityCollection);

                        // Get the Server Reader.
                        ServerReader serverReader = new ServerReader();
                        FieldFormatterCollection formatters = serverReader.GetFieldFormatters(formatterIds);

                        if (formatters != null && formatters.Count > 0)
                        {
                            // Iterate through each formatter to check if the formatter is already added in allFormatters list.
                            // Loop through the field formatter collection.
                            foreach (FieldFormatter formatter in formatters)
                            {
                                // Find if the list has the formatter.
                                FieldFormatter checkFormatter = allFormatters.Find(item => item.Identity.Id == formatter.Identity.Id);

                                // If it does not exist in allFormatters list add to the list
                                if (checkFormatter == null)
                                {
                                    // Add formatter to the list
                                    allFormatters.Add(formatter);
                                    if (formatter.FormatterType == FieldFormatterType.BusinessRule)
                                    {
                                        // The cast assumes every formatter typed BusinessRule
                                        // holds a BusinessRuleFormatter; if it does not,
                                        // businessRuleFormatter is null and the next line throws.
                                        BusinessRuleFormatter businessRuleFormatter = formatter.Formatter as BusinessRuleFormatter;
                                        BusinessRuleIdentity businessRuleIdentity = businessRuleFormatter.BusinessRule;
                                        BusinessRule businessRule = serverReader.GetBusinessRule(businessRuleIdentity);

                                        if (businessRule != null)
                                        {
                                            ////  add rules to map export list
                                            ProcessReader processReader = new ProcessReader();
                                            // The rule itself is listed first, then every rule
                                            // tied to the same map (process), so a formatter rule
                                            // is exported with its whole map.
                                            List<BusinessRule> listOfBusinessRules = new BusinessRuleCollection();
                                            listOfBusinessRules.Add(businessRule);
                                            listOfBusinessRules.AddRange(processReader.GetBusinessRulesAssociatedWithMap(businessRule.ProcessIdentity));

                                            foreach (BusinessRule rule in listOfBusinessRules)
                                            {
                                                // AddUniqueRule keeps a rule met through several
                                                // formatters or maps from being exported twice.
                                                spaPackageExportHelper.BusinessRules.AddUniqueRule(rule);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Adds only if not in list.
                    if (allFormatters.Count > 0)
                    {
                        // AddUniqueRange lets formatters already on the helper stay as they are
                        // without being added again.
                        spaPackageExportHelper.Formatters.AddUniqueRange(allFormatters);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the document and folder types global field validators associated with the SPA package.
        /// </summary>
        /// <param name="spaPackageExportHelper">The SPA package export helper.</param>
        public void GetDocumentAndFolderTypesGlobalFieldValidators(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                if (spaPackageExportHelper.ExtractionGroups.Count > 0 || spaPackageExportHelper.FolderTypes.Count > 0)
                {
                    ValidatorIdentityCollection validatorIdentityCollection = new ValidatorIdentityCollection();

                    // Get the Server Reader.
                    ServerReader serverReader = new ServerReader();

                    // Get all Validators Associated with DocumentGroups/FolderTypes 
                    validatorIdentityCollection = this.importExportHelper.GetValidatorsInDocumentAndFolderTypes(spaPackageExportHelper.ExtractionGroups, spaPackageExportHelper.FolderTypes);

                    if (validatorIdentityCollection != null && validatorIdentityCollection.Count > 0)
                    {
                        var ids = new StringCollection();

                        // Only ids are kept, and AddUniqueRange drops duplicates, so a validator
                        // used by many fields is read once.
                        ids.AddUniqueRange(validatorIdentityCollection.Select(x => x.Id));

                        // This overwrites any field validators already on the helper instead of
                        // merging. Formatters in validators are read from this list, so this
                        // method has to run before GetDocumentAndFolderTypesFormatters.
                        spaPackageExportHelper.FieldValidators = serverReader.GetFieldValidatorsByIdentities(ids, true);                      
                    }
                }
            }
        }

        /// <summary>
        /// Gets the lookups used in Folder Types associated with the SPA package.
        /// </summary>
        /// <param name="spaPackageExportHelper">The SPA package export helper.</param>
        public void GetLookupsUsedInFolderTypes(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                if (spaPackageExportHelper.FolderTypes.Count > 0)
                {
                    ServerReader serverReader = new ServerReader();

                    LookupCollection allLookups = new LookupCollection();
                    FolderTypeCollection folderTypeCollection = new FolderTypeCollection();
                    // The selected folder types come first; direct children are merged in below,
                    // one level deep only.
                    folderTypeCollection.AddUniqueRange(spaPackageExportHelper.FolderTypes);

                    foreach (FolderType folderType in spaPackageExportHelper.FolderTypes)
                    {
                        // Iterate through child folder types
                        if (folderType.ChildFolderTypes.Count > 0)
                        {
                            foreach (FolderType childFolderType in folderType.ChildFolderTypes)
                            {
                                folderTypeCollection.AddUniqueFolderType(childFolderType);
                            }
                        }
                    }

                    // Loop through the folder types.
                    foreach (FolderType folderType in folderTypeCollection)
                    {
                        // Loop through the field groups
                        foreach (FieldGroup fieldGroup in folderType.FieldGroups)
                        {
                            // Loop through the fields.
                            foreach (CaptureField captureField in fieldGroup.Fields)
                            {
                                // Table fields carry lookups only on their simple columns, so the
                                // columns are examined rather than the table field.
                                if (captureField.FieldType == CaptureFieldType.Table)
                                {
                                    foreach (CaptureField tableCaptureField in ((TableField)captureField).FieldColumns)
                                    {
                                        if (tableCaptureField.FieldType == CaptureFieldType.Simple)
                                        {
                                            LookupIdentity lookupIdentity = ((SimpleField)tableCaptureField).Lookup;

                                            // Empty or missing lookup ids are skipped, and the
                                            // Find check makes sure each lookup id is read from
                                            // the server only once per call. A null result from
                                            // GetLookup would still be added.
                                            if (lookupIdentity != null && !string.IsNullOrEmpty(lookupIdentity.Id) && allLookups.Find(x => x.Identity.Id == lookupIdentity.Id) == null)
                                            {
                                                Lookup lookup = serverReader.GetLookup(lookupIdentity);

                                                allLookups.Add(lookup);
                                            }
                                        }
                                    }
                                }
                                else if (captureField.FieldType == CaptureFieldType.Simple)
                                {
                                    LookupIdentity lookupIdentity = ((SimpleField)captureField).Lookup;

                                    if (lookupIdentity != null && !string.IsNullOrEmpty(lookupIdentity.Id) && allLookups.Find(x => x.Identity.Id == lookupIdentity.Id) == null)
                                    {
                                        Lookup lookup = serverReader.GetLookup(lookupIdentity);

                                        allLookups.Add(lookup);
                                    }
                                }
                            }
                        }
                    }

                    if (allLookups.Count > 0)
                    {
                        // AddUniqueRange merges with lookups already collected for the other
                        // container kind, so folder and document group lookups can be gathered in
                        // either order.
                        spaPackageExportHelper.Lookups.AddUniqueRange(allLookups);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the lookups used in DocumentGroups associated with the SPA package.
        /// </summary>
        /// <param name="spaPackageExportHelper">The SPA package export helper.</param>
        public void GetLookupsUsedInDocumentGroups(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                if (spaPackageExportHelper.ExtractionGroups.Count > 0)
                {
                    ServerReader serverReader = new ServerReader();

                    LookupCollection allLookups = new LookupCollection();

                    // Loop through the extraction groups.
                    foreach (var extractionGroup in spaPackageExportHelper.ExtractionGroups)
                    {
                        // Loop through the document types.
                        foreach (var documentType in extractionGroup.DocumentTypes)
                        {
                            // Loop through the field groups
                            foreach (var fieldGroup in documentType.FieldGroups)
                            {
                                // Loop through the fields.
                                foreach (CaptureField captureField in fieldGroup.Fields)
                                {
                                    if (captureField.FieldType == CaptureFieldType.Table)
                                    {
                                        foreach (CaptureField tableCaptureField in ((TableField)captureField).FieldColumns)
                                        {
                                            if (tableCaptureField.FieldType == CaptureFieldType.Simple)
                                            {
                                                LookupIdentity lookupIdentity = ((SimpleField)tableCaptureField).Lookup;

                                                // Same rule as for folder types: each non-empty
                                                // lookup id is fetched once per call.
                                                if (lookupIdentity != null && !string.IsNullOrEmpty(lookupIdentity.Id) && allLookups.Find(x => x.Identity.Id == lookupIdentity.Id) == null)
                                                {
                                                    Lookup lookup = serverReader.GetLookup(lookupIdentity);

                                                    allLookups.Add(lookup);
                                                }
                                            }
                                        }
                                    }
                                    else if (captureField.FieldType == CaptureFieldType.Simple)
                                    {
                                        LookupIdentity lookupIdentity = ((SimpleField)captureField).Lookup;

                                        if (lookupIdentity != null && !string.IsNullOrEmpty(lookupIdentity.Id) && allLookups.Find(x => x.Identity.Id == lookupIdentity.Id) == null)
                                        {
                                            Lookup lookup = serverReader.GetLookup(lookupIdentity);

                                            allLookups.Add(lookup);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (allLookups.Count > 0)
                    {
                        spaPackageExportHelper.Lookups.AddUniqueRange(allLookups);
                    }
                }
            }
        }

        /// <summary>
        /// Get all forms from all extraction groups and document types.
        /// </summary>        
        /// <param name="extractionGroups">The DocumentGroups.</param>
        /// <returns> returns forms in all extractions groups</returns>
        public FormIdentityCollection GetFormsUsedInDocumentGroups(DocumentGroupCollection extractionGroups)
        {
            // Stays null when no groups are passed, so callers get null rather than an empty
            // collection.
            FormIdentityCollection formCollection = null;
            if (extractionGroups != null && extractionGroups.Count > 0)
            {
                formCollection = new FormIdentityCollection();

                // For each Extraction Group
                foreach (var extractionGroup in extractionGroups)
                {
                    // for each document type
                    foreach (DocumentType docType in extractionGroup.DocumentTypes)
                    {
                        // Document types with no parent document type are skipped, so their forms
                        // never enter the collection.
                        if (docType.Forms != null && docType.ParentDocumentType != null)
                        {
                            if ((docType.Forms.ScanForm != null) && !string.IsNullOrEmpty(docType.Forms.ScanForm.Id))
                            {
                                // The scan form's version is reset to zero on the document type's
                                // own form object, so the caller's document type is changed as a
                                // side effect. Each form kind below is treated the same way.
                                docType.Forms.ScanForm.Version = 0;
                                formCollection.AddUniqueForm(docType.Forms.ScanForm);
                            }

                            if ((docType.Forms.ValidationForm != null) && !string.IsNullOrEmpty(docType.Forms.ValidationForm.Id))
                            {
                                docType.Forms.ValidationForm.Version = 0;
                                formCollection.AddUniqueForm(docType.Forms.ValidationForm);
                            }

                            if ((docType.Forms.VerificationForm != null) && !string.IsNullOrEmpty(docType.Forms.VerificationForm.Id))
                            {
                                docType.Forms.VerificationForm.Version = 0;
                                formCollection.AddUniqueForm(docType.Forms.VerificationForm);
                            }

                            if (docType.Forms.DocumentReviewForm != null && !string.IsNullOrEmpty(docType.Forms.DocumentReviewForm.Id))
                            {
                                docType.Forms.DocumentReviewForm.Version = 0;
                                formCollection.AddUniqueForm(docType.Forms.DocumentReviewForm);
                            }
                        }
                    }
                }
            }

            return formCollection;
        }

        /// <summary>
        /// Gets the forms used in folder types.
        /// </summary>        
        /// <param name="folderTypes">The folder types.</param>
        /// <returns>the folder types formCollection</returns>
        public FormIdentityCollection GetFormsUsedInFolderTypes(FolderTypeCollection folderTypes)
        {
            // Null is returned for a null or empty input, as in the document group variant.
            FormIdentityCollection formCollection = null;
            if (folderTypes != null && folderTypes.Count > 0)
            {
                // The working set starts with the selected folder types; children are merged in
                // next so that each is visited once.
                FolderTypeCollection folderTypeCollection = new FolderTypeCollection();
                formCollection = new FormIdentityCollection();
                folderTypeCollection.AddUniqueRange(folderTypes);

                // Only direct children are added; grandchildren are reached only if they are
                // themselves in the selected list.
                foreach (FolderType folderType in folderTypes)
                {
                    // For each Child Folder Type
                    if (folderType.ChildFolderTypes.Count > 0)
                    {
                        foreach (FolderType childFolderType in folderType.ChildFolderTypes)
                        {
                            folderTypeCollection.AddUniqueFolderType(childFolderType);
                        }
                    }
                }

                foreach (FolderType folderType in folderTypeCollection)
                {
                    if (folderType.Forms != null)
                    {
                        if (folderType.Forms.ScanForm != null && !string.IsNullOrEmpty(folderType.Forms.ScanForm.Id))
                        {
                            // Unlike the document group path, form versions are left as they are;
                            // a form shared by several folder types is added only once.
                            formCollection.AddUniqueForm(folderType.Forms.ScanForm);
                        }

                        if (folderType.Forms.ValidationForm != null && !string.IsNullOrEmpty(folderType.Forms.ValidationForm.Id))
                        {
                            formCollection.AddUniqueForm(folderType.Forms.ValidationForm);
                        }

                        if (folderType.Forms.VerificationForm != null && !string.IsNullOrEmpty(folderType.Forms.VerificationForm.Id))
                        {
                            formCollection.AddUniqueForm(folderType.Forms.VerificationForm);
                        }

                        if (folderType.Forms.DocumentReviewForm != null && !string.IsNullOrEmpty(folderType.Forms.DocumentReviewForm.Id))
                        {
                            formCollection.AddUniqueForm(folderType.Forms.DocumentReviewForm);
                        }
                    }
                }
            }

            return formCollection;
        }

        /// <summary>
        /// Gets the document group in selected folder types.
        /// </summary>
        /// <param name="spaFolderTypes">The spa folder types.</param>
        /// <param name="spaPackageData">The spa package data - to populate warning messages to be displayed in the exported summary.</param>
        /// <returns>the Document group</returns>
        public DocumentGroupCollection GetDocumentGroupInFolderTypes(FolderTypeCollection spaFolderTypes, SpaPackageData spaPackageData)
        {
            DocumentGroupCollection docGroups = new DocumentGroupCollection();
            DocumentTypeGroupCollection extractionGroupDocumentTypes = null;
            DocumentGroup extractionGroup = null;
            

            if (spaFolderTypes != null && spaFolderTypes.Count > 0)
            {
                FolderTypeCollection folderTypeCollection = new FolderTypeCollection();
                DocumentTypeIdentityCollection assocDocTypes = new DocumentTypeIdentityCollection();
                CaptureConfigurationReader reader = new CaptureConfigurationReader();
                
                folderTypeCollection.AddUniqueRange(spaFolderTypes); 

                foreach (FolderType folderType in spaFolderTypes)
                {
                    // For each child folder types in each folder type
                    if (folderType.ChildFolderTypes.Count > 0)
                    {
                        foreach (FolderType childFolderType in folderType.ChildFolderTypes)
                        {
                            folderTypeCollection.AddUniqueFolderType(childFolderType);
                        }
                    }
                }

                // Extract all the document valid/associations from folder type collection.  
                foreach (FolderType folderType in folderTypeCollection)
                {                    
                    // results in collection of doc valid/associations
                    var validators =
                        folderType.FolderValidatorCollection.FindAll(
                            x => x.FolderValidatorType == FolderValidatorType.Standard);

                    // For each validator.
                    foreach (FolderValidator folderValidator in validators)
                    {
                        // A validator typed Standard is assumed to be a FolderStandardValidator;
                        // if it is not, the cast yields null and the next line throws.
                        FolderStandardValidator validator = folderValidator as FolderStandardValidator;                         

                        if (validator.DocumentTypeIdentity != null && !string.IsNullOrEmpty(validator.DocumentTypeIdentity.Id))
                        {
                            // A fresh identity holding only Id and Name is built, so the
                            // validator's own identity object is never shared or altered, and
                            // AddUnique removes duplicates across folder types.
                            DocumentTypeIdentity docType = new DocumentTypeIdentity();

                            docType.Id = validator.DocumentTypeIdentity.Id;
                            docType.Name = validator.DocumentTypeIdentity.Name;
                            assocDocTypes.AddUnique(docType);
                        }
                    }
                }

                if (assocDocTypes.Count > 0)
                {
                    try
                    {
                        // Get the document groups for the document types.
                        extractionGroupDocumentTypes = reader.GetDocumentGroupsForDocumentTypes(assocDocTypes);
                    }
                    catch (UserException ex)
                    {                        
                        // The call above raises UserException; only this one error code turns into
                        // a package warning for the document types, and any other code is
                        // passed on to the caller.
                        if ((int)ex.ErrorCode == -2147199549)
                        {
                            this.AddWaringsToPackageAssociationsForDocumentTypes(spaPackageData, assocDocTypes);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    if (extractionGroupDocumentTypes != null && extractionGroupDocumentTypes.Count > 0)
                    {
                        // For each parent extraction group
                        foreach (DocumentTypeGroup documentGroup in extractionGroupDocumentTypes)
                        {
                            try
                            {
                                extractionGroup = reader.GetDocumentGroup(documentGroup.DocumentGroup);
                            }
                            catch(UserException ex)
                            {                                
                                // Only this error code records a warning naming the group; any
                                // other UserException is swallowed without one. In both cases
                                // this entry is skipped.
                                if ((int)ex.ErrorCode == -2147199549)
                                {
                                    this.AddWaringsToPackageAssociationsForDocumentGroup(spaPackageData, documentGroup.DocumentGroup.Name);
                                }

                                continue;
                            }
                            // Runs only when the read above succeeded.
                            docGroups.AddUniqueDocumentGroup(extractionGroup);
                        }
                    }
                }
            }            
            return docGroups;
        }

        /// <summary>
        /// Gets the note types.
        /// </summary>
        /// <param name="spaPackageExportHelper">The SPA package export helper.</param>
        public void GetAllNoteTypes(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                ServerReader serverReader = new ServerReader();
                // Every note type on the server is exported, regardless of which groups or folder
                // types were selected.
                NoteTypeCollection noteTypes = serverReader.GetAllNoteTypes();
                if (noteTypes != null && noteTypes.Count > 0)
                {
                    // AddRange does not remove duplicates, so calling this twice on one helper
                    // exports each note type twice.
                    spaPackageExportHelper.NoteTypes.AddRange(noteTypes);
                }
            }
        }

        /// <summary>
        /// Gets the HotKeyMappings.
        /// </summary>
        /// <param name="spaPackageExportHelper">The SPA package export helper.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKey", Justification = "ok")]
        public void GetHotKeyMappings(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null)
            {
                ProcessReader processReader = new ProcessReader();
                
                // Hot keys come from the system-wide server settings rather than from the
                // selection. A null system settings or server settings object would throw here.
                HotKeyMappingCollection hotKeyMappings = processReader.GetSystemSettings().ServerSettings.CaptureConfigurableHotKeyMappingCollection;

                if (hotKeyMappings != null && hotKeyMappings.Count > 0)
                {
                    // get hot key mappings
                    spaPackageExportHelper.HotKeyMappings.AddRange(hotKeyMappings);
                }                
            }
        }

        /// <summary>
        /// Export NoteTypes Package
        /// </summary>
        /// <param name="memoryStream">The memoryStream to export into.</param>
        /// <param name="spaPackageExportHelper">The SpaPackageExportHelper holding the objects for export</param>
        public Stream ExportNoteTypesPackage(Stream memoryStream, SpaPackageExportHelper spaPackageExportHelper)
        {
            // If exporting note types
            if (spaPackageExportHelper != null && spaPackageExportHelper.NoteTypes != null && spaPackageExportHelper.NoteTypes.Count > 0)
            {
                // Note type object for import / export
                string packageName = "NoteTypes";
                // The entry file name and package name are what the import side looks for, so they
                // must stay in step with it.
                string fileName = "NoteTypes.xml";

                // Convert the NoteType objects to XML (to be zipped in memory)
                string xmlstring = XmlConverter.ConvertToXml(spaPackageExportHelper.NoteTypes);

                // Create the note type package in memory
                PackageHelper packageHelper = new PackageHelper();
                // The target stream is passed in as well, and the returned package stream is then
                // copied onto that same stream, so the helper's handling of both governs what ends
                // up in the SPA package.
                Stream inputStream = packageHelper.CreatePackageStreamFromString(fileName, xmlstring, memoryStream, packageName);

                // Copy the Note type package stream over - to be added to the SPA package stream
                packageHelper.CopyStream(inputStream, memoryStream);
            }

            // The same stream is returned unchanged when there are no note types to export, so
            // callers can chain the export steps.
            return memoryStream;
        }

        /// <summary>
        /// Export HotKeys Package
        /// </summary>
        /// <param name="memoryStream">The memoryStream to export into.</param>
        /// <param name="spaPackageExportHelper">The SpaPackageExportHelper holding the objects for export</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKeys", Justification = "ok")]
        public Stream ExportHotKeysPackage(Stream memoryStream, SpaPackageExportHelper spaPackageExportHelper)
        {
            // If exporting hot key mappings
            if (spaPackageExportHelper != null && spaPackageExportHelper.HotKeyMappings != null && spaPackageExportHelper.HotKeyMappings.Count > 0)
            {
                // Hot key object for import / export
                string packageName = "HotKeys";
                // As with note types, these names must match what the import reads.
                string fileName = "HotKeys.xml";

                // Convert the hot key mapping objects to XML (to be zipped in memory)
                string xmlstring = XmlConverter.ConvertToXml(spaPackageExportHelper.HotKeyMappings);

                // Create the hot key package in memory
                PackageHelper packageHelper = new PackageHelper();
                Stream inputStream = packageHelper.CreatePackageStreamFromString(fileName, xmlstring, memoryStream, packageName);

                // Copy the hot key package stream over - to be added to the SPA package stream
                packageHelper.CopyStream(inputStream, memoryStream);
            }

            // The stream comes back untouched when there are no hot key mappings.
            return memoryStream;
        }

        /// <summary>
        /// Export Field Zoom Settings using inline copy
        /// </summary>
        /// <param name="spaPackageExportHelper">The SpaPackageExportHelper holding the objects for export</param>
        public void ExportFieldZoomSettings(SpaPackageExportHelper spaPackageExportHelper)
        {
            // If exporting extraction groups
            if (spaPackageExportHelper != null && spaPackageExportHelper.ExtractionGroups != null && spaPackageExportHelper.ExtractionGroups.Count > 0)
            {
                ServerReader serverReader = new ServerReader();

                // Copy the custom zoom of each document type inline
                foreach (var extractionGroup in spaPackageExportHelper.ExtractionGroups)
                {
                    // Loop through document types in extraction group
                    foreach (var documentType in extractionGroup.DocumentTypes)
                    {
                        // Copy the custom zoom inline
                        documentType.CustomZoom = (serverReader.GetDocumentTypeCustomZoom(documentType.Identity.Id));
                    }
                }
            }
        }
    }
}
