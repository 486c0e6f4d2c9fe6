/*
 * Imports the exported artifacts of a package that are not forms or processes: navigation menus,
 * note types, page renditions, text codes, reporting tags, hot keys, node colors, document type
 * chunk settings and document type retention policies. Most methods take the first exported item,
 * deserialize its XML into a typed collection and pass it to the matching save method on
 * importExportHelper, which reports into the shared SpaPackageImportResult. Navigation menus and
 * reporting tags are first checked item by item against the server, and items that fail a check
 * are recorded in the result instead of being saved. CanImportItem decides, from the import
 * options and the main and child packages, which navigation menus are considered at all.
 * GetFormsToImport filters exported forms by package membership and category, filling a collection
 * that the caller supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Capture.ManageConfigurableKeys;
using DalsaTix.Core.Model.RetentionPolicy;

namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageImport
    {
        #region Internal Import Exported Artifacts
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok for now")]
        public void InternalImportNavigations(ResourceIdentity resource, Model.SpaPackages.SpaExportedItemCollection exportedNavigations, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, FormIdentityCollection formIds, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // Returns without doing anything when there are no exported navigations or when the
            // options, their Navigations selection, the package data or the result is null;
            // formIds and childPackagesToImport are not checked here.
            if (exportedNavigations != null && exportedNavigations.Count > 0 && importOptions != null && spaPackageImportExportData != null && importOptions.Navigations != null && spaPackageImportResult != null)
            {
                // Both readers are created once and reused for every menu in the loop below.
                CategoryReader categoryReader = new CategoryReader();
                ServerReader serverReader = new ServerReader();

                // Only the first exported item's XML is read, and it is deserialized as the full
                // menu collection; any further items in exportedNavigations are ignored.
                NavigationMenuCollection exportedMenus = (NavigationMenuCollection)XmlConverter.ConvertFromXml(exportedNavigations[0].Xml, typeof(NavigationMenuCollection));
                NavigationMenuCollection menusToAdd = new NavigationMenuCollection();

                foreach (NavigationMenu currentMenu in exportedMenus)
                {
                    // Menus that CanImportItem rejects are skipped silently and get no entry in
                    // the result.
                    if (CanImportItem(currentMenu.Identity.Id, SpaPackageArtifactType.Navigation, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // The error entry is built before the checks so that it already carries
                        // the menu identity; it is added to the result only when a check throws.
                        SpaPackageItemImportError<NavigationMenuIdentity> navigationImportError = new SpaPackageItemImportError<NavigationMenuIdentity>();
                        navigationImportError.Identity = currentMenu.Identity;
                        try
                        {  
                            CategoryIdentity navigationCategory = new CategoryIdentity();
                            navigationCategory.Id = currentMenu.Category.Id;
                            // The category check runs first, so a menu whose category is missing
                            // is reported as such even if it also already exists.
                            if (!categoryReader.CheckCategoryIdExists(navigationCategory))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCategoryDoesNotExist, null);
                            }
                            // Existence is tested by the menu identity together with its category
                            // id.
                            if (serverReader.DoesNavigationExist(currentMenu.Identity, currentMenu.Category.Id))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.NavigationImportErrorAlreadyExists, null);
                            }
                            // Only menus that pass both checks reach the bulk import call below.
                            menusToAdd.Add(currentMenu);
                        }
                        catch (UserException exception)
                        {
                            // The category error message is formatted with no arguments, while the
                            // already-exists message below receives the menu name.
                            if (exception.ErrorCode == ErrorCode.InvalidCategoryDoesNotExist)
                            {
                                navigationImportError.Error = new ImportErrorsInfo();
                                navigationImportError.Error.Errors.Add(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        ErrorStrings.GetErrorString(ErrorCode.NavigationImportErrorCategoryNotExist)));
                                spaPackageImportResult.Navigations.Add(navigationImportError);
                            }
                            else if (exception.ErrorCode == ErrorCode.NavigationImportErrorAlreadyExists)
                            {
                                navigationImportError.Error = new ImportErrorsInfo();
                                navigationImportError.Error.Errors.Add(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        ErrorStrings.GetErrorString(ErrorCode.NavigationImportErrorAlreadyExists), currentMenu.Identity.Name));
                                spaPackageImportResult.Navigations.Add(navigationImportError);
                            }
                        }
                    }
                }

                // The helper is called even when menusToAdd is empty; the import-overwrite choice
                // comes from importOptions.OverwriteNonVersionedItems, and the result object is
                // passed in as well as the returned validation data being read here.
                ProcessImportItemValidationData importResult = this.importExportHelper.ImportNavigationMenus(true, menusToAdd, resource, formIds, importOptions.OverwriteNonVersionedItems, true, spaPackageImportResult);
                if (importResult != null)
                {
                    // Duplicates reported by the helper are recorded as warnings, not errors, with
                    // an identity rebuilt from the duplicate's Id and Name because the original
                    // menu object is not at hand.
                    if (importResult.DuplicateData != null && importResult.DuplicateData.Count > 0)
                    {
                        foreach (ProcessImportDuplicateItem duplicateItem in importResult.DuplicateData)
                        {
                            SpaPackageItemImportError<NavigationMenuIdentity> navigationImportError = new SpaPackageItemImportError<NavigationMenuIdentity>();
                            navigationImportError.Identity = new NavigationMenuIdentity();
                            navigationImportError.Identity.Id = duplicateItem.Id;
                            navigationImportError.Identity.Name = duplicateItem.Name;
                            navigationImportError.Warning = new ImportWarningsInfo();
                            navigationImportError.Warning.Warnings.Add(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    ErrorStrings.GetErrorString(ErrorCode.NavigationImportErrorEntityAlreadyExistsWithSameNameDifferentId), duplicateItem.Name));
                            spaPackageImportResult.Navigations.Add(navigationImportError);
                        }
                    }

                    // Errors from the helper are copied into the result with their text unchanged,
                    // one entry per error detail.
                    if (importResult.ImportErrorDetailsCollection != null && importResult.ImportErrorDetailsCollection.Count > 0)
                    {
                        foreach (ImportErrorDetails importErrorDetails in importResult.ImportErrorDetailsCollection)
                        {
                            SpaPackageItemImportError<NavigationMenuIdentity> navigationImportError = new SpaPackageItemImportError<NavigationMenuIdentity>();
                            navigationImportError.Identity = new NavigationMenuIdentity();
                            navigationImportError.Identity.Id = importErrorDetails.Id;
                            navigationImportError.Identity.Name = importErrorDetails.Name;
                            navigationImportError.Error = new ImportErrorsInfo();
                            navigationImportError.Error.Errors.Add(importErrorDetails.Error);
                            spaPackageImportResult.Navigations.Add(navigationImportError);
                        }
                    }
                }

                
            }
        }

        /// <summary>
        /// Note types are not filtered; the whole deserialized collection from the first exported
        /// item goes to the helper, which also writes any outcome into the result.
        /// </summary>
        public void InternalImportNoteTypes(string sessionId, Model.SpaPackages.SpaExportedItemCollection exportedNoteTypes, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            if (exportedNoteTypes != null && exportedNoteTypes.Count > 0)
            {
                NoteTypeCollection noteTypes = (NoteTypeCollection)XmlConverter.ConvertFromXml(exportedNoteTypes[0].Xml, typeof(NoteTypeCollection));

                this.importExportHelper.SaveNoteTypes(sessionId, noteTypes, spaPackageImportResult, overwriteNonVersionedItems);
            }
        }

        /// <summary>
        /// Page renditions arrive already typed, so no XML conversion is needed; an empty or null
        /// collection leaves the result untouched.
        /// </summary>
        public void InternalImportPageRenditions(string sessionId, PageRenditionCollection exportedPageRenditions, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            if (exportedPageRenditions != null && exportedPageRenditions.Count > 0)
            {
                this.importExportHelper.SavePageRenditions(sessionId, exportedPageRenditions, spaPackageImportResult, overwriteNonVersionedItems);
            }
        }

        /// <summary>
        /// Text codes arrive already typed and are passed to the helper as a whole when the
        /// collection is non-empty.
        /// </summary>
        public void InternalImportTextCodes(string sessionId, TextCodeCollection exportedTextCodes, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            if (exportedTextCodes != null && exportedTextCodes.Count > 0)
            {
                this.importExportHelper.SaveTextCodes(sessionId, exportedTextCodes, spaPackageImportResult, overwriteNonVersionedItems);
            }
        }

        /// <summary>
        /// The result is validated before anything else, so a null result throws even when there
        /// are no tags to import.
        /// </summary>
        public void InternalImportReportingTags(ReportingTagCollection exportedReportingTags, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            if (exportedReportingTags != null && exportedReportingTags.Count > 0)
            {
                // Get list of reporting tags that not exists in the server
                ReportingTagCollection tagsToAdd = new ReportingTagCollection();
                ServerReader serverReader = new ServerReader();
                // Each tag is checked separately, so one existing tag does not stop the others;
                // for example, with three tags of which one exists, one error is recorded and two
                // tags are saved.
                foreach (var tag in exportedReportingTags)
                {
                    try
                    {
                        // An existing tag is turned into a UserException so that it flows through
                        // the same catch as any other user error raised by the server check.
                        if (serverReader.DoesReportingTagExist(tag))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.SpaPackageLightReportingTagAlreadyExists, null, tag.Name);
                        }
                        else
                        {
                            tagsToAdd.Add(tag);
                        }

                    }
                    // If there is an error create a SpaPackageItemImportError
                    catch (UserException userEx)
                    {
                        SpaPackageItemImportError<ReportingTag> reportTagError = new SpaPackageItemImportError<ReportingTag>();
                        reportTagError.Identity = tag;
                        // The already-exists case gets a message formatted with the tag name; any
                        // other UserException is recorded with its own message.
                        if (userEx.ErrorCode == ErrorCode.SpaPackageLightReportingTagAlreadyExists)
                        {
                            reportTagError.Error = new ImportErrorsInfo() { Errors = { string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.SpaPackageLightReportingTagAlreadyExists), tag.Name) } };
                            spaPackageImportResult.ReportingTags.Add(reportTagError);
                        }
                        else
                        {
                            reportTagError.Error = new ImportErrorsInfo() { Errors = { userEx.Message } };
                            spaPackageImportResult.ReportingTags.Add(reportTagError);
                        }
                    }
                }
                // If there are reporting tags to add
                if (tagsToAdd.Count > 0)
                {
                    this.importExportHelper.SaveReportingTags(tagsToAdd, overwriteNonVersionedItems);
                }
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKeys", Justification = "ok")]
        public void InternalImportHotKeys(ResourceIdentity resource, Model.SpaPackages.SpaExportedItemCollection exportedHotkeys, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            if (exportedHotkeys != null && exportedHotkeys.Count > 0)
            {
                HotKeyMappingCollection hotKeys = (HotKeyMappingCollection)XmlConverter.ConvertFromXml(exportedHotkeys[0].Xml, typeof(HotKeyMappingCollection));

                this.importExportHelper.SaveHotKeys(resource, hotKeys, spaPackageImportResult, overwriteNonVersionedItems);
            }
        }

        /// <summary>
        /// Deserializes the node colors from the first exported item and saves them for the given
        /// resource, passing the overwrite flag through.
        /// </summary>
        public void InternalImportNodeColors(ResourceIdentity resource, Model.SpaPackages.SpaExportedItemCollection exportedNodeColors, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            if (exportedNodeColors != null && exportedNodeColors.Count > 0)
            {
                NodeColorCollection nodeColors = (NodeColorCollection)XmlConverter.ConvertFromXml(exportedNodeColors[0].Xml, typeof(NodeColorCollection));

                this.importExportHelper.SaveNodeColors(resource, nodeColors, spaPackageImportResult, overwriteNonVersionedItems);
            }
        }

        /// <summary>
        /// Deserializes the document type chunking configurations from the first exported item and
        /// saves them for the given resource, passing the overwrite flag through.
        /// </summary>
        public void InternalImportDocumentTypeChunkSettings(ResourceIdentity resource, Model.SpaPackages.SpaExportedItemCollection exportedDocumentTypeChunkSettings, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            if (exportedDocumentTypeChunkSettings != null && exportedDocumentTypeChunkSettings.Count > 0)
            {
                DocumentTypeChunkingConfigurationCollection exportedDocTypeChunkSettings = (DocumentTypeChunkingConfigurationCollection)XmlConverter.ConvertFromXml(exportedDocumentTypeChunkSettings[0].Xml, typeof(DocumentTypeChunkingConfigurationCollection));

                this.importExportHelper.SaveDocumentTypeChunkSettings(resource, exportedDocTypeChunkSettings, spaPackageImportResult, overwriteNonVersionedItems);
            }
        }

        /// <summary>
        /// Deserializes the document type retention policies from the first exported item and saves
        /// them for the given resource; unlike the other save calls, no overwrite flag is passed.
        /// </summary>
        public void InternalImportDocumentTypeRetentionPolicies(ResourceIdentity resource, Model.SpaPackages.SpaExportedItemCollection exportedDocumentTypeRetentionPolicies, SpaPackageImportResult spaPackageImportResult)
        {
            if (exportedDocumentTypeRetentionPolicies != null && exportedDocumentTypeRetentionPolicies.Count > 0)
            {
                DocumentTypeRetentionPolicyCollection exportedRetentionPolicies = (DocumentTypeRetentionPolicyCollection)XmlConverter.ConvertFromXml(exportedDocumentTypeRetentionPolicies[0].Xml, typeof(DocumentTypeRetentionPolicyCollection));

                this.importExportHelper.SaveDocumentTypeRetentionPolicies(resource, exportedRetentionPolicies, spaPackageImportResult);
            }
        }


        #endregion
        #region Helper Methods
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "Required")]
        public bool CanImportItem(string exportedItemId, SpaPackageArtifactType exportedItemArtifactType, SpaPackageImportExportData mainPackage, IList<SpaPackageImportExportData> childPackagesToImport, SpaPackageImportOptions importOptions)
        {
            // A null importOptions skips this step instead of throwing; mainPackage and
            // childPackagesToImport are used without a null check.
            if (importOptions != null && importOptions.HasArtifactItem(exportedItemId, exportedItemArtifactType))
            {
                return true;
            }

            // Being in the main package without being selected in the options means the user left
            // the item out, so it is rejected here before the child packages are looked at.
            if (mainPackage.HasArtifactItem(exportedItemId, exportedItemArtifactType))
            {
                return false;
            }

            // An empty child package list makes Any return false, so the item is not imported.
            return childPackagesToImport.Any(x => x.HasArtifactItem(exportedItemId, exportedItemArtifactType));
        }

        /// <summary>
        /// Get the forms that need to be imported
        /// </summary>
        private void GetFormsToImport(ExportedFormInfo exportedFormInfo, SpaPackageImportResult spaPackageImportResult, List<string> formsInPackage, bool isFormTemplateImport, CategoryReader categoryReader, ExportedFormCollection exportedFormsToAdd)
        {
            // Each form's XML must have a FormIdentity node with Id, Name and Version children and
            // a CategoryId node directly under the document element.
            foreach (ExportedForm form in exportedFormInfo.ExportedForms)
            {
                XmlData xmlData = new XmlData(form.Xml);
                XmlNode identityNode = xmlData.Document.DocumentElement.SelectSingleNode("FormIdentity");
                string formId = identityNode.SelectSingleNode("Id").InnerText;
                string formName = identityNode.SelectSingleNode("Name").InnerText;
                Double formVersion;
                // The TryParse result is ignored; an unparsable version leaves formVersion at 0.
                Double.TryParse(identityNode.SelectSingleNode("Version").InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out formVersion);
                string categoryId = xmlData.Document.DocumentElement.SelectSingleNode("CategoryId").InnerText;

                //Add to the collection to import if it is part of the package
                if (formsInPackage != null && formsInPackage.Contains(formId) && spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                {
                    try
                    {
                        CategoryIdentity navigationCategory = new CategoryIdentity();
                        navigationCategory.Id = categoryId;
                        // Same category existence check as for navigation menus, raised as a
                        // UserException so the catch below can record it.
                        if (!categoryReader.CheckCategoryIdExists(navigationCategory))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCategoryDoesNotExist, null);
                        }

                        // The identity id is set from the id read from the XML so the added form
                        // object matches its XML.
                        form.FormIdentity.Id = formId;
                        exportedFormsToAdd.Add(form);
                    }
                    catch (UserException exception)
                    {
                        // The error entry type and target list depend on isFormTemplateImport:
                        // template errors go to FormTemplates with a FormTemplateIdentity, other
                        // errors go to Forms with a FormIdentity.
                        if (isFormTemplateImport)
                        {
                            SpaPackageItemImportError<FormTemplateIdentity> formImportError = new SpaPackageItemImportError<FormTemplateIdentity>();
                            formImportError.Identity = new FormTemplateIdentity { Id = formId, Name = formName, Version = formVersion };
                            // Only the missing-category code produces an entry, and it reuses the
                            // navigation category-not-exist message text.
                            if (exception.ErrorCode == ErrorCode.InvalidCategoryDoesNotExist)
                            {
                                formImportError.Error = new ImportErrorsInfo();
                                formImportError.Error.Errors.Add(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        ErrorStrings.GetErrorString(ErrorCode.NavigationImportErrorCategoryNotExist)));
                                spaPackageImportResult.FormTemplates.Add(formImportError);
                            }
                        }
                        else
                        {
                            SpaPackageItemImportError<FormIdentity> formImportError = new SpaPackageItemImportError<FormIdentity>();
                            formImportError.Identity = new FormIdentity { Id = formId, Name = formName, Version = formVersion };
                            if (exception.ErrorCode == ErrorCode.InvalidCategoryDoesNotExist)
                            {
                                formImportError.Error = new ImportErrorsInfo();
                                formImportError.Error.Errors.Add(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        ErrorStrings.GetErrorString(ErrorCode.NavigationImportErrorCategoryNotExist)));
                                spaPackageImportResult.Forms.Add(formImportError);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
