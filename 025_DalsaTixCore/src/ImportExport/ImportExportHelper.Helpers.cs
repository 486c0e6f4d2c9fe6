/*
 * Adjusts items read from an import file in place so they match what the current model expects.
 * Capture projects get binary data from a matching project, blank asset ids get GUIDs, and
 * localisation owners are found by probing repositories in a fixed order. Validator helpers fill a
 * caller-supplied ValidatorIdentityCollection with field validators that no folder or document
 * type declares locally. Formatter helpers walk the document type tree of one DocumentGroup
 * through ParentDocumentType ids, copying a parent field's formatter and inputs into inherited
 * child fields. The remaining methods convert old exit-condition rules and old import-source skip
 * settings, and blank client certificates in web service settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.WorkQueueDefinitions;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// Apply any necessary updates to data items imported from XML files prior to inserting them into database
    /// Updates are applied based on item type and import version
    /// </summary>
    public partial class ImportExportHelper
    {
        #region Capture

        /// <summary>
        /// Copies the project file and both zip streams from the entry in captureProjects whose Id
        /// and Version both equal those of captureProjectData. For example, an imported project
        /// with Id A and version 2 matches only A v2, never A v1. A null or empty collection, or no
        /// match, leaves captureProjectData unchanged.
        /// </summary>
        private void PopulateProjectBinaryData(CaptureProjectData captureProjectData, CaptureProjectDataCollection captureProjects)
        {
            if (captureProjects != null && captureProjects.Count > 0)
            {
                // A null result means no entry has both the same Id and the same Version.
                CaptureProjectData existingCaptureProjectData = captureProjects.Find(x => x.ProjectInfo.Identity.Id == captureProjectData.ProjectInfo.Identity.Id && x.ProjectInfo.Identity.Version == captureProjectData.ProjectInfo.Identity.Version);
                if (existingCaptureProjectData != null)
                {
                    // get project and TrainingSet binary data
                    captureProjectData.ProjectFile = existingCaptureProjectData.ProjectFile;
                    captureProjectData.ProjectZipStream = existingCaptureProjectData.ProjectZipStream;
                    captureProjectData.TrainingSetZipStream = existingCaptureProjectData.TrainingSetZipStream;
                }
            }
        }

        #endregion

        #region Assets

        /// <summary>
        /// Generates GUID for asset IDs
        /// </summary>
        /// <param name="asset"></param>
        private void GenerateAssetId(Asset asset)
        {
            // Only a null, empty or whitespace id is replaced. An existing id is kept, so calling
            // this twice on the same asset gives the same id.
            if (String.IsNullOrWhiteSpace(asset.Identity.Id))
            {
                asset.Identity.Id = BinaryConverter.GenerateGuid();
            }
        }

        /// <summary>
        /// Generates GUID for asset IDs
        /// </summary>
        /// <param name="assets"></param>
        private void GenerateAssetIds(AssetCollection assets)
        {
            // Expects a non-null collection; each asset is handled on its own through
            // GenerateAssetId.
            foreach (Asset asset in assets)
            {
                GenerateAssetId(asset);
            }
        }

        #endregion

        #region Localisations

        /// <summary>
        /// Set the OwnerType for the localisation. Old export files only export the ID
        /// </summary>
        /// <param name="localisationIdentity"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        private void SetOwnerTypeForLocalisation(LocalisationIdentity localisationIdentity)
        {
            // Probes run in a fixed order: form, entity definition, navigation menu, published
            // process, skin, three fixed ids, then work queue definition. Every probe after the
            // form check runs only while OwnerType is still Unknown, so the first match wins. The
            // form check itself runs whatever OwnerType the identity already has. If nothing
            // matches, OwnerType keeps its current value.
            IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
            if (!String.IsNullOrEmpty(formRepository.GetFormName(localisationIdentity.Id)))
            {
                localisationIdentity.OwnerType = OwnerType.Form;
                // For a form owner, Version becomes the latest stored version of that form id.
                localisationIdentity.Version = formRepository.GetLatestFormVersion(new FormIdentity() { Id = localisationIdentity.Id });
            }

            // One ServerReader serves both the entity definition probe and the navigation menu
            // probe.
            ServerReader serverReader = new ServerReader();
            if (localisationIdentity.OwnerType == OwnerType.Unknown)
            {
                try
                {
                    SPPEntityDefinitionIdentity entityIdentity = new SPPEntityDefinitionIdentity() { ID = localisationIdentity.Id };
                    // Per the existing note, a missing entity throws here. The empty catch turns
                    // that into "not an entity", so the next probe runs.
                    entityIdentity = serverReader.GetEntityDefinitionIdentity(entityIdentity); // throws error if not found in database
                    localisationIdentity.OwnerType = OwnerType.Entities;
                }
                catch (System.Exception) { }
            }

            if (localisationIdentity.OwnerType == OwnerType.Unknown)
            {
                NavigationMenuIdentity navigationMenuIdentity = new NavigationMenuIdentity() { Id = localisationIdentity.Id };
                // Unlike the neighbouring probes, this call has no try/catch around it, so an
                // exception from GetNavigationMenu ends the method.
                if (serverReader.GetNavigationMenu(navigationMenuIdentity, false) != null)
                {
                    localisationIdentity.OwnerType = OwnerType.NavigationMenus;
                }
            }

            if (localisationIdentity.OwnerType == OwnerType.Unknown)
            {
                try
                {
                    ProcessIdentity processIdentity = new ProcessIdentity() { Id = localisationIdentity.Id };
                    ProcessReader processReader = new ProcessReader();
                    // The returned value is not used. OwnerType.Process is set whenever this call
                    // returns without throwing, and Version is then read back from
                    // processIdentity.
                    processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.Published);
                    localisationIdentity.OwnerType = OwnerType.Process;
                    localisationIdentity.Version = processIdentity.Version;
                }
                catch (System.Exception) { }
            }

            if (localisationIdentity.OwnerType == OwnerType.Unknown)
            {
                try
                {
                    SkinIdentity skinIdentity = new SkinIdentity() { Id = localisationIdentity.Id };
                    ProcessReader processReader = new ProcessReader();
                    // Version is assigned first. If GetLatestVersionForSkin throws, neither
                    // Version nor OwnerType is changed by this step.
                    localisationIdentity.Version = processReader.GetLatestVersionForSkin(skinIdentity);
                    localisationIdentity.OwnerType = OwnerType.Skin;
                }
                catch (System.Exception) { }
            }

            // An id that matched no stored item is compared with three fixed identifiers, each
            // mapped to one owner type. The comparisons are exact and case-sensitive string
            // equality.
            if (localisationIdentity.OwnerType == OwnerType.Unknown && localisationIdentity.Id == "04B74A1314E243AFB80070C9F5ECA43C")
            {
                localisationIdentity.OwnerType = OwnerType.SystemMessages;
            }

            if (localisationIdentity.OwnerType == OwnerType.Unknown && localisationIdentity.Id == "CA5133D56D1D47CCC68F358816398AA4")
            {
                localisationIdentity.OwnerType = OwnerType.SystemVariables;
            }

            if (localisationIdentity.OwnerType == OwnerType.Unknown && localisationIdentity.Id == "BF6F07856D1D47CCC68F35901162EAD1")
            {
                localisationIdentity.OwnerType = OwnerType.DataViews;
            }

            if (localisationIdentity.OwnerType == OwnerType.Unknown)
            {
                try
                {
                    WorkQueueDefinitionReader workQueueDefinitionReader = new WorkQueueDefinitionReader();
                    WorkQueueDefinition workQueueDefinition = workQueueDefinitionReader.GetWorkQueueDefinition(new WorkQueueDefinitionIdentity() { Id = localisationIdentity.Id });
                    // A null definition, a null identity or a blank identity id all count as not
                    // found. An exception from the reader is swallowed the same way.
                    if (workQueueDefinition != null && workQueueDefinition.Identity != null && !String.IsNullOrEmpty(workQueueDefinition.Identity.Id))
                    {
                        localisationIdentity.OwnerType = OwnerType.WorkQueueDefinitions;
                    }
                }
                catch (System.Exception) { }
            }
        }

        #endregion

        #region Validators

        /// <summary>
        /// Get all GLOBAL validators identity in children of folder types
        /// </summary>
        /// <param name="folderTypes"></param>
        /// <param name="allValidatorsIdentity"></param>
        private void GetGlobalValidatorsInFolderTypes(FolderTypeCollection folderTypes, ValidatorIdentityCollection allValidatorsIdentity)
        {
            // A null folderTypes adds nothing. Validators are appended to allValidatorsIdentity
            // without clearing it first, so results can be gathered across several calls.
            if (folderTypes != null)
            {
                FolderTypeCollection flattenFolderTypes = new FolderTypeCollection();

                // iterate through collection and pull out all folder types
                foreach (FolderType folderType in folderTypes)
                {
                    // Flattening goes one level deep: each top-level folder type and its direct
                    // ChildFolderTypes. Deeper descendants are not visited.
                    flattenFolderTypes.Add(folderType);
                    if (folderType.ChildFolderTypes != null && folderType.ChildFolderTypes.Count > 0)
                    {
                        flattenFolderTypes.AddRange(folderType.ChildFolderTypes);
                    }
                }

                // iterate throug all folder types
                foreach (FolderType folderType in flattenFolderTypes)
                {
                    // get all fields in folder type
                    foreach (CaptureField field in folderType.FieldGroups.SelectMany(fg => fg.Fields, (fg, f) => f))
                    {
                        // A validator counts as global when its Id is absent from the
                        // FieldValidators of the folder type being scanned. For example, a field
                        // listing V1 and V2 in a folder type whose FieldValidators holds V1 adds
                        // only V2.
                        if (field.Validators != null && field.Validators.Count > 0)
                        {
                            // iterate through all validators in field
                            foreach (ValidatorIdentity validatorIdentity in field.Validators)
                            {
                                //check if validator is field validator for folder or child document type fields
                                if (folderType.FieldValidators.FirstOrDefault(x => x.Identity.Id == validatorIdentity.Id) == null)
                                {
                                    //validator is global, so add to collection
                                    allValidatorsIdentity.AddUniqueValidator(validatorIdentity);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get all GLOBAL validators identity in document types
        /// </summary>
        /// <param name="documentGroups"></param>
        /// <param name="allValidatorsIdentity"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void GetGlobalValidatorsInDocumentGroups(DocumentGroupCollection documentGroups, ValidatorIdentityCollection allValidatorsIdentity)
        {
            // A null documentGroups adds nothing. A validator is local when any document type in
            // the same group declares it, not only the type that owns the field.
            if (documentGroups != null)
            {
                // iterate through all document groups
                foreach (DocumentGroup documentGroup in documentGroups)
                {
                    // iterate through all document types in document groups
                    foreach (DocumentType documentType in documentGroup.DocumentTypes)
                    {
                        // get all fields in document type
                        foreach (CaptureField field in documentType.FieldGroups.SelectMany(fg => fg.Fields, (fg, f) => f))
                        {
                            // check field type
                            if (field.FieldType == CaptureFieldType.Table)
                            {
                                // FieldType Table is taken to mean the object is a TableField. For
                                // table fields only the column validators are examined, not those
                                // on the table field itself.
                                var tableField = (TableField)field;
                                // get field validator for table columns
                                foreach (CaptureField tableColumn in tableField.FieldColumns)
                                {
                                    // Columns with a null Validators collection are skipped. The
                                    // rest pass each validator through the same local/global test
                                    // as ordinary fields.
                                    if (tableColumn.Validators != null && !String.IsNullOrWhiteSpace(tableColumn.Validators.ToString()))
                                    {
                                        // iterate through all validators in field
                                        foreach (ValidatorIdentity validatorIdentity in tableColumn.Validators)
                                        {
                                            //check if validator is field validator for document type or table columns
                                            if (!IsLocalFieldValidator(validatorIdentity, documentGroup.DocumentTypes))
                                            {
                                                //validator is global, so add to collection
                                                allValidatorsIdentity.AddUniqueValidator(validatorIdentity);
                                            }
                                        }
                                    }
                                }
                            }
                            else // all other fields
                            {
                                if (field.Validators != null && field.Validators.Count > 0)
                                {
                                    // iterate through all validators in field
                                    foreach (ValidatorIdentity validatorIdentity in field.Validators)
                                    {
                                        //check if validator is field validator for document type or table columns
                                        if (!IsLocalFieldValidator(validatorIdentity, documentGroup.DocumentTypes))
                                        {
                                            //validator is global, so add to collection
                                            allValidatorsIdentity.AddUniqueValidator(validatorIdentity);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if validator is a local validator because it is field validator for a document type field or table column
        /// </summary>
        /// <param name="validatorIdentity"></param>
        /// <param name="documentTypes"></param>
        /// <returns></returns>
        private bool IsLocalFieldValidator(ValidatorIdentity validatorIdentity, DocumentTypeCollection documentTypes)
        {
            // Returns true at the first document type whose FieldValidators holds a validator with
            // the same Id. An empty documentTypes collection gives false.
            foreach (DocumentType documentType in documentTypes)
            {
                if (documentType.FieldValidators.FirstOrDefault(x => x.Identity.Id == validatorIdentity.Id) != null)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Nodes

        /// <summary>
        /// Update exit condition rules. Convert to new format
        /// </summary>
        /// <param name="skinNode"></param>
        private void UpdateExitConditionRules(SkinNodeEntity skinNode)
        {
            // The exit condition script is re-parsed with an empty variable collection and the
            // Skin editor type, then overwritten with the converted RuleScript. Resources and
            // AdvanceWorkflowRules must be non-null.
            ConditionRuleParser tokenParser = new ConditionRuleParser();
            RuleData ruleData = tokenParser.ValidateAndConvertRuleToNewFormat(skinNode.Resources.AdvanceWorkflowRules.ExitCondition, new VariableIdentityCollection(), RuleEditorType.Skin);
            skinNode.Resources.AdvanceWorkflowRules.ExitCondition = ruleData.RuleScript;
        }

        #endregion

        #region Capture field formatter input updates

        /// <summary>
        /// Find child document types
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="documentGroup"></param>
        /// <returns></returns>
        private DocumentTypeCollection findChildDocumentTypes(string parentId, DocumentGroup documentGroup)
        {
            DocumentTypeCollection docTypeCollection = new DocumentTypeCollection();
            // Depth-first collection of every descendant through ParentDocumentType.Id. Each child
            // is added before its own descendants. For example, with A parent of B and B parent of
            // C, a call for A returns B then C.
            documentGroup.DocumentTypes.ForEach(docType =>
            {
                if (docType.ParentDocumentType != null && docType.ParentDocumentType.Id == parentId)
                {
                    docTypeCollection.Add(docType);
                    docTypeCollection.AddRange(findChildDocumentTypes(docType.Identity.Id, documentGroup));
                }
            });

            return docTypeCollection;
        }

        /// <summary>
        /// Update formatter and formatter inputs for inherited fields
        /// </summary>
        /// <param name="childDocuments"></param>
        /// <param name="parentField"></param>
        /// <param name="parentTableColumn"></param>
        private void UpdateInheritedChildFieldFormatterInputs(DocumentTypeCollection childDocuments, CaptureField parentField, CaptureField parentTableColumn)
        {
            // For every descendant, fields are matched to parentField by Identity.Id. Formatter
            // and inputs are copied only when the child is inherited, uses a formatter with the
            // same Id, and has no inputs of its own, so a child with its own inputs keeps them.
            foreach (DocumentType childDocType in childDocuments)
            {
                foreach (CaptureField childField in childDocType.FieldGroups.SelectMany(fg => fg.Fields, (fg, f) => f))
                {
                    if (childField.Identity.Id == parentField.Identity.Id)
                    {
                        // The table branch relies on parentTableColumn.
                        // UpdateFieldFormattersInputs passes a column for table fields and null
                        // for other fields, matching this branch choice.
                        if (childField.FieldType == CaptureFieldType.Table)
                        {
                            foreach (CaptureField childTableColumn in ((TableField)childField).FieldColumns)
                            {
                                if (childTableColumn.IsInherited &&
                                    childTableColumn.Identity.Id == parentTableColumn.Identity.Id &&
                                    childTableColumn.Formatter != null && childTableColumn.Formatter.Id == parentTableColumn.Formatter.Id &&
                                    childTableColumn.FormatterInputs.Count == 0)
                                {
                                    childTableColumn.Formatter = parentTableColumn.Formatter;
                                    childTableColumn.FormatterInputs = parentTableColumn.FormatterInputs;
                                }
                            }
                        }
                        else
                        {
                            // The non-table branch requires both formatters to be non-null before
                            // comparing their Ids.
                            if (childField.IsInherited &&
                                childField.Formatter != null && parentField.Formatter != null && childField.Formatter.Id == parentField.Formatter.Id &&
                                childField.FormatterInputs.Count == 0)
                            {
                                childField.Formatter = parentField.Formatter;
                                childField.FormatterInputs = parentField.FormatterInputs;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update inherited capture field formatter inputs
        /// </summary>
        /// <param name="documentGroup"></param>
        private void UpdateFieldFormattersInputs(DocumentGroup documentGroup)
        {
            // Document types are processed in collection order, and each pushes its field inputs
            // to all descendants, grandchildren included. A grandchild that inherits the same
            // formatter with no inputs therefore receives the grandparent's inputs directly.
            foreach (DocumentType documentType in documentGroup.DocumentTypes)
            {
                //custom zoom for document type is not used
                documentType.CustomZoom = null;

                // A document type with no descendants is skipped after its CustomZoom is cleared.
                DocumentTypeCollection childDocuments = findChildDocumentTypes(documentType.Identity.Id, documentGroup);
                if (childDocuments.Count > 0)
                {
                    foreach (CaptureField field in documentType.FieldGroups.SelectMany(fg => fg.Fields, (fg, f) => f))
                    {
                        if (field.FieldType == CaptureFieldType.Table)
                        {
                            foreach (CaptureField tableColumn in ((TableField)field).FieldColumns)
                            {
                                // Only columns that already have at least one formatter input are
                                // pushed down. A null or empty input list changes nothing in the
                                // children.
                                if (tableColumn.FormatterInputs != null && tableColumn.FormatterInputs.Count > 0)
                                {
                                    UpdateInheritedChildFieldFormatterInputs(childDocuments, field, tableColumn);
                                }
                            }
                        }
                        else
                        {
                            if (field.FormatterInputs != null && field.FormatterInputs.Count > 0)
                            {
                                UpdateInheritedChildFieldFormatterInputs(childDocuments, field, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If formatter for Document Type field is NOT overridden, inherited FormatterInputs must be updated in database
        /// </summary>
        /// <param name="documentGroup"></param>
        private void updateFormattersForNotOverridenChildDocumentTypeFields(DocumentGroup documentGroup)
        {
            // Every field of every document type is pushed, whether or not it has formatter
            // inputs. Table fields are pushed once per column.
            // UpdateNotOverridenChildDocumentTypes then handles the direct children and recurses
            // further down.
            foreach (DocumentType documentType in documentGroup.DocumentTypes)
            {
                foreach (FieldGroup fieldGroup in documentType.FieldGroups)
                {
                    foreach (CaptureField field in fieldGroup.Fields)
                    {
                        if (field.FieldType != CaptureFieldType.Table)
                        {
                            UpdateNotOverridenChildDocumentTypes(documentGroup, documentType.Identity.Id, field, null);
                        }
                        else
                        {
                            if (field.FieldType == CaptureFieldType.Table)
                            {
                                foreach (CaptureField tableColumn in ((TableField)field).FieldColumns)
                                {
                                    UpdateNotOverridenChildDocumentTypes(documentGroup, documentType.Identity.Id, field, tableColumn);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update not overridde child document type formatters
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="parentId"></param>
        /// <param name="parentField"></param>
        /// <param name="parentTableColumn"></param>
        public void UpdateNotOverridenChildDocumentTypes(DocumentGroup documentGroup, string parentId, CaptureField parentField, CaptureField parentTableColumn)
        {
            // Only direct children of parentId are visited here. After a copy, the call recurses
            // with that child's id but the same parentField, so the top parent's formatter travels
            // down the chain. For example, with A→B→C and field F inherited and not overridden in
            // both B and C, a call for A updates B, then C. If B has overridden the formatter, C
            // is not reached through B.
            documentGroup.DocumentTypes.ForEach(docType =>
            {
                if (docType.ParentDocumentType != null && docType.ParentDocumentType.Id == parentId)
                {
                    foreach (FieldGroup fieldGroup in docType.FieldGroups)
                    {
                        foreach (CaptureField childField in fieldGroup.Fields)
                        {
                            if (childField.FieldType != CaptureFieldType.Table)
                            {
                                // The child field must be inherited, must not have its formatter
                                // overridden, and must share the parent field's Id. The break then
                                // skips the remaining fields of this field group only.
                                if (childField.IsInherited && !childField.IsFormatterOverridden && childField.Identity.Id == parentField.Identity.Id)
                                {
                                    childField.Formatter = parentField.Formatter;
                                    childField.FormatterInputs = parentField.FormatterInputs;
                                    UpdateNotOverridenChildDocumentTypes(documentGroup, docType.Identity.Id, parentField, null);
                                    break;
                                }
                            }
                            else
                            {
                                // For a table, the child table field is matched by Id alone. The
                                // inherited and not-overridden checks apply per column.
                                if (childField.Identity.Id == parentField.Identity.Id)
                                {
                                    foreach (CaptureField childTableColumn in ((TableField)childField).FieldColumns)
                                    {
                                        if (childTableColumn.IsInherited && !childTableColumn.IsFormatterOverridden && childTableColumn.Identity.Id == parentTableColumn.Identity.Id)
                                        {
                                            childTableColumn.Formatter = parentTableColumn.Formatter;
                                            childTableColumn.FormatterInputs = parentTableColumn.FormatterInputs;
                                            UpdateNotOverridenChildDocumentTypes(documentGroup, docType.Identity.Id, parentField, parentTableColumn);
                                            // This break leaves only the column loop. The outer
                                            // loop over the group's fields continues with the next
                                            // field.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            });
        }

        #endregion

        #region RemoveSensitiveData

        /// <summary>
        /// Clears the client certificate from the web service settings so that no sensitive data leaks
        /// </summary>
        /// <param name="webService"></param>
        public void RemoveSensitiveDataFromWebService(WebService webService)
        {
            // A null webService is ignored. The settings exist in two forms, the
            // WebServiceSettingsEntity object and the XML string WebServiceSettings, and both are
            // handled here.
            if (webService != null)
            {
                // The entity's certificate is replaced only when it is flagged to use a client
                // certificate.
                if (webService.WebServiceSettingsEntity != null && webService.WebServiceSettingsEntity.UseClientCertificate)
                {
                    webService.WebServiceSettingsEntity.ClientCertificate = new CertificateSettings();
                }

                WebServiceSettingsEntity webServiceSettings = new WebServiceSettingsEntity();
                // The XML form is always parsed, so WebServiceSettings must hold XML that
                // ConvertFromXml accepts. Its certificate is replaced with a new
                // CertificateSettings, and the result is serialised back into the string.
                XmlData xmlData = new XmlData(webService.WebServiceSettings);
                webServiceSettings.ConvertFromXml(xmlData, null);
                webServiceSettings.ClientCertificate = new CertificateSettings();
                webService.WebServiceSettings = XmlConverter.ConvertToXml(webServiceSettings);
            }
        }

        #endregion

        #region Import
        /// <summary>
        /// Update the destination skipping setting attributes from old attributes to new
        /// This method is for Email and Document Import relase 7.4/7.5
        /// </summary>
        /// <param name="importSources">The Collection of import sources</param>
        /// <returns>The collection of import sources</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Required")]
        public ImportSourceCollection UpdateImportSourceDestinationMappings(ImportSourceCollection importSources)
        {
            // Legacy string and size settings become SkipFileInfo entries, and each legacy value
            // is then cleared or zeroed. Running this twice therefore adds no duplicate entries.
            // The same collection instance is returned, mutated. A null importSources, or a null
            // DestinationMapping or sub-mapping, throws.
            foreach (ImportSource importSource in importSources)
            {
                if (!String.IsNullOrEmpty(importSource.DestinationMapping.EmailImportDestinationMappings.SkipImportExtensions))
                {
                    // The list is split on Common.DataUtils.SEMI_COLON_CHAR. Two extensions with
                    // an empty segment between them produce two EQUALS entries, because the empty
                    // segment is skipped.
                    foreach (String skipExtension in importSource.DestinationMapping.EmailImportDestinationMappings.SkipImportExtensions.Split(Common.DataUtils.SEMI_COLON_CHAR))
                    {
                        if (!String.IsNullOrEmpty(skipExtension))
                        {
                            importSource.DestinationMapping.EmailImportDestinationMappings.SkipImportingFiles.Add(new SkipFileInfo { FileExtension = skipExtension, OperatorValue = DocumentConversionOperatorType.EQUALS });
                        }
                    }

                    importSource.DestinationMapping.EmailImportDestinationMappings.SkipImportExtensions = String.Empty;
                }

                // Only positive sizes are converted, into a ".*" LessThan entry. For example, 1024
                // becomes LessThan with Size 1024, and the legacy field is then set to 0. Zero or
                // negative sizes are left as they are.
                if (importSource.DestinationMapping.EmailImportDestinationMappings.SkipImportForSizeLessThanBytes > 0)
                {
                    importSource.DestinationMapping.EmailImportDestinationMappings.SkipImportingFiles.Add(new SkipFileInfo { FileExtension = ".*", OperatorValue = DocumentConversionOperatorType.LessThan, Size = importSource.DestinationMapping.EmailImportDestinationMappings.SkipImportForSizeLessThanBytes });
                    importSource.DestinationMapping.EmailImportDestinationMappings.SkipImportForSizeLessThanBytes = 0;
                }

                // Same conversion as the email skip extensions, but the entries go into the PDF/A
                // preparation settings' SkipConversionFiles.
                if (!String.IsNullOrEmpty(importSource.DestinationMapping.DocumentPreparationSettings.SkipPdfaPreparationForExtensions))
                {
                    foreach (String skipPdfPrepExtension in importSource.DestinationMapping.DocumentPreparationSettings.SkipPdfaPreparationForExtensions.Split(Common.DataUtils.SEMI_COLON_CHAR))
                    {
                        if (!String.IsNullOrEmpty(skipPdfPrepExtension))
                        {
                            importSource.DestinationMapping.DocumentPreparationSettings.SkipConversionFiles.Add(new SkipFileInfo { FileExtension = skipPdfPrepExtension, OperatorValue = DocumentConversionOperatorType.EQUALS });
                        }
                    }

                    importSource.DestinationMapping.DocumentPreparationSettings.SkipPdfaPreparationForExtensions = String.Empty;
                }

                // Positive minimum sizes for PDF/A preparation become a ".*" LessThan entry, and
                // the legacy field is then reset to 0.
                if (importSource.DestinationMapping.DocumentPreparationSettings.SkipPdfaPreparationForFilesLessThanBytes > 0)
                {
                    importSource.DestinationMapping.DocumentPreparationSettings.SkipConversionFiles.Add(new SkipFileInfo { FileExtension = ".*", OperatorValue = DocumentConversionOperatorType.LessThan, Size = importSource.DestinationMapping.DocumentPreparationSettings.SkipPdfaPreparationForFilesLessThanBytes });
                    importSource.DestinationMapping.DocumentPreparationSettings.SkipPdfaPreparationForFilesLessThanBytes = 0;
                }
            }

            return importSources;
        }
        #endregion Import
    }
}
