using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.ManageConfigurableKeys;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// Contains helper functions mainly to export and import server entities.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ImportExportHelper
    {
        #region NoteTypes

        /// <summary>
        /// Saves the Imported NoteTypes
        /// </summary>
        /// <param name="sessionId">Unique Id of the Session User.</param>
        /// <param name="noteTypes">The NoteTypes to be Imported.</param>
        /// <param name="spaPackageImportResult">The SpaPackageImportresult containing Imported objects.</param>
        /// <param name="overwriteNonVersionedItems">True if need to overwrite the existing based on Name else False.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is fine to throw customised exception.")]
        public void SaveNoteTypes(string sessionId, NoteTypeCollection noteTypes, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            // Validate Parameter
            ArgumentValidator.ValidateForNotNull("noteTypes", noteTypes);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            // Validate session and permission
            var identity = SessionValidator.Validate(ref sessionId);

            var serverWriter = new ServerWriter();
            // The rollback log is passed by ref, so AddNoteType may replace it with a new
            // instance. The local variable would then no longer point to
            // spaPackageImportResult.RollbackLog.
            var noteTypesRollBackLog = spaPackageImportResult.RollbackLog;

            foreach (var noteType in noteTypes)
            {
                try
                {
                    // The importing user is recorded as the last modifier before the note type is
                    // saved.
                    noteType.LastModifiedResourceId = identity.Id;
                    // Each note type is saved on its own. A failure is recorded against that item
                    // and the loop moves on to the next one.
                    serverWriter.AddNoteType(noteType, overwriteNonVersionedItems, true, ref noteTypesRollBackLog);
                }
                catch (UserException exception)
                {
                    var importError = new SpaPackageItemImportError<NoteType> { Identity = noteType };
                    // A name clash is reported as an error using the note type's Description.
                    // Every other UserException except NoteTypeSaveFailed becomes an "already
                    // exists" warning rather than an error.
                    if (exception.ErrorCode == ErrorCode.NoteTypeExistBySamename)
                    {
                        importError.Error = new ImportErrorsInfo();
                        importError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NoteTypeExistBySamename), noteType.Description));
                        spaPackageImportResult.NoteTypes.Add(importError);
                    }
                    else if (exception.ErrorCode != ErrorCode.NoteTypeSaveFailed)
                    {
                        importError.Warning = new ImportWarningsInfo();
                        importError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NoteTypeAlreadyExists), noteType.Description));
                        spaPackageImportResult.NoteTypes.Add(importError);
                    }
                    else
                    {
                        importError.Error = new ImportErrorsInfo();
                        importError.Error.Errors.Add(exception.Message);
                        spaPackageImportResult.NoteTypes.Add(importError);
                    }
                }
                catch (System.Exception exception)
                {
                    // Any non-user exception is stored as a plain error message, so one bad item
                    // does not stop the import.
                    var importError = new SpaPackageItemImportError<NoteType> { Identity = noteType, Error = new ImportErrorsInfo() };
                    importError.Error.Errors.Add(exception.Message);
                    spaPackageImportResult.NoteTypes.Add(importError);
                }
            }
        }

        #endregion

        #region Page Renditions
        /// <summary>
        /// Save the page renditions
        /// </summary>
        /// <param name="sessionId">Unique id of the session user.</param>
        /// <param name="pageRenditions">Collection of page renditions</param>
        /// <param name="spaPackageImportResult">The Page Rendition fault will be added to the import package result.</param>
        /// <param name="overwriteNonVersionedItems">True if need to overwrite the existing based on Name else False.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Okay")]
        public void SavePageRenditions(string sessionId, PageRenditionCollection pageRenditions, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            // validate session and permission
            ArgumentValidator.ValidateForNotNull("pageRenditions", pageRenditions);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            ResourceIdentity identity = SessionValidator.Validate(ref sessionId);

            ServerWriter writer = new ServerWriter();
            try
            {
                // A single result entry covers the whole collection. Page renditions are not
                // reported item by item.
                var mPageRenditionError = new SpaPackageItemImportError<PageRendition>
                {
                    Warning = new ImportWarningsInfo()
                };

                // When overwriting is off, nothing is saved and nothing is reported for page
                // renditions.
                if (overwriteNonVersionedItems)
                {
                    PageRenditionCollection modifiedItems = writer.SavePageRenditions(identity, pageRenditions, true);
                    // The warning is marked as a successful modification. The text added comes
                    // from the PageRenditionSavedFailed code, so the type, not the text, shows the
                    // outcome.
                    mPageRenditionError.Warning.ImportWarningType = ImportWarningType.PageRenditionModifiedSuccessfully;
                    mPageRenditionError.Warning.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.PageRenditionSavedFailed));
                    spaPackageImportResult.PageRenditions.Add(mPageRenditionError);

                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        // If the writer reports modified items, only those go into ModifiedItems.
                        // Otherwise the whole imported collection is logged as new, even if some
                        // items already existed unchanged.
                        if (modifiedItems.Count > 0)
                        {
                            spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                            spaPackageImportResult.RollbackLog.ModifiedItems.AddUniquePageRenditions(modifiedItems);
                        }
                        else
                        {
                            spaPackageImportResult.RollbackLog.InitializeNewItems();
                            spaPackageImportResult.RollbackLog.NewItems.AddUniquePageRenditions(pageRenditions);
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                // A failure adds one error for the whole collection, with no Identity set.
                var importError = new SpaPackageItemImportError<PageRendition>
                {
                    Error = new ImportErrorsInfo()
                };

                importError.Error.Errors.Add(exception.Message);
                spaPackageImportResult.PageRenditions.Add(importError);
            }
        }
        #endregion

        #region Text Codes

        /// <summary>
        /// Saves the Imported TextCodes
        /// </summary>
        /// <param name="sessionId">Unique Id of the Session User.</param>
        /// <param name="textCodes">The TextCodes to be Imported.</param>
        /// <param name="spaPackageImportResult">The SpaPackageImportresult containing Imported objects.</param>
        /// <param name="overwriteNonVersionedItems">True if need to overwrite the existing based on Name else False.</param>
        public void SaveTextCodes(string sessionId, TextCodeCollection textCodes, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            // validate parameters.
            ArgumentValidator.ValidateForNotNull("textCodes", textCodes);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            // validate session and permission
            var identity = SessionValidator.Validate(ref sessionId);

            var serverWriter = new ServerWriter();

            foreach (var textCode in textCodes)
            {
                // The per-item saving, error reporting and rollback logging are handled inside
                // SaveTextCode. The rollback log is passed by value here, not by ref.
                this.SaveTextCode(spaPackageImportResult, overwriteNonVersionedItems, identity, serverWriter, spaPackageImportResult.RollbackLog, textCode);
            }
        }
        #endregion

        #region Reporting Tags

        /// <summary>
        /// Saves the Imported Reporting Tags
        /// </summary>
        /// <param name="reportingTags">The Reporting Tags to be Imported.</param>
        /// <param name="overwriteNonVersionedItems">True if need to overwrite the existing based on Name else False.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Okay")]
        public void SaveReportingTags(ReportingTagCollection reportingTags, bool overwriteNonVersionedItems)
        {
            // Validate Parameter
            ArgumentValidator.ValidateForNotNull("reportingTags", reportingTags);

            ServerReader serverReader = new ServerReader();
            var reportingTagsInDb = serverReader.GetReportingTags();

            // An empty list coming back from the database goes to the AddRange branch, where every
            // imported tag is added unconditionally. overwriteNonVersionedItems has no effect in
            // that case.
            if (reportingTagsInDb != null && reportingTagsInDb.Count > 0)
            {
                foreach (var newReportingTag in reportingTags)
                {
                    // Tags are matched by Id, not by name. An imported tag with a new Id but an
                    // existing name is added alongside the existing one.
                    var existingReportingTag =
                        reportingTagsInDb.FirstOrDefault(
                            item => item.Id == newReportingTag.Id);

                    //If This reporting tag does not exist anywhere then
                    //Add this to our reporting tag collection
                    if (existingReportingTag == null)
                    {
                        // The imported tag is added to the list being enumerated for lookups. A
                        // later imported tag with the same Id then finds this one and, when
                        // overwriting, renames it.
                        reportingTagsInDb.Add(newReportingTag);
                    }
                    else if (overwriteNonVersionedItems)
                    {
                        //If this tag exist then we will only update the name
                        existingReportingTag.Name = newReportingTag.Name;
                    }
                }
            }
            else
            {
                //If No reporting tag already exist , then no need to overwrite anything
                if (reportingTagsInDb == null)
                {
                    reportingTagsInDb = reportingTags;
                }
                else
                {
                    reportingTagsInDb.AddRange(reportingTags);
                }
            }

            //And Now Save Reporting Tags
            ServerWriter serverWriter = new ServerWriter();
            // The whole merged list is written in one call, so existing tags that were not in the
            // import are kept.
            serverWriter.SaveReportingTags(reportingTagsInDb);
        }

        #endregion

        #region Hot Keys

        /// <summary>
        /// Saves the Imported HotKeys
        /// </summary>
        /// <param name="resource">The Session-User.</param>
        /// <param name="importedHotkeyMappingCollection">The HotKeys to be imported.</param>
        /// <param name="spaPackageImportResult">The SpaPackageImportresult containing Imported objects.</param>
        /// <param name="overwriteNonVersionedItems">True if need to overwrite the existing based on Name else False.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKeys", Justification = "ok")]
        public void SaveHotKeys(ResourceIdentity resource, HotKeyMappingCollection importedHotkeyMappingCollection, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            // Validate Parameter
            ArgumentValidator.ValidateForNotNull("importedHotkeyMappingCollection", importedHotkeyMappingCollection);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            // Prepare server objects.
            var serverWriter = new ServerWriter();
            var serverReader = new ServerReader();
            var serverSettings = serverReader.GetServerSettings();
            // This is a live reference into serverSettings. The Remove and Add calls below change
            // the settings object that UpdateServerSettingsServerEntity saves.
            var hotkeyMappingCollectionInDb = serverSettings.ServerEntity.CaptureConfigurableHotKeyMappingCollection;

            // Prepare Rollback Log
            if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
            {
                spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                spaPackageImportResult.RollbackLog.ModifiedItems.HotKeyMappings.AddRange(hotkeyMappingCollectionInDb);
            }

            // Prepare server settings to be updated.
            if (resource != null)
            {
                serverSettings.LastModifiedBy = resource.Id;
            }

            if (importedHotkeyMappingCollection != null && importedHotkeyMappingCollection.Count > 0)
            {
                foreach (var hotKeyMapping in importedHotkeyMappingCollection)
                {
                    // Mappings are keyed by Command. If the import has two entries for the same
                    // Command, the second one replaces the first when overwriting, and is ignored
                    // otherwise.
                    var existingHotkey = hotkeyMappingCollectionInDb.FirstOrDefault(p => p.Command == hotKeyMapping.Command);
                    if (existingHotkey != null)
                    {
                        if (overwriteNonVersionedItems)
                        {
                            // The existing mapping is replaced as a whole object rather than
                            // updated field by field. Remove then Add also moves it to the end of
                            // the collection.
                            hotkeyMappingCollectionInDb.Remove(existingHotkey);
                            hotkeyMappingCollectionInDb.Add(hotKeyMapping);
                        }
                    }
                    else
                    {
                        hotkeyMappingCollectionInDb.Add(hotKeyMapping);
                    }
                }
            }

            // Save server settings.
            serverWriter.UpdateServerSettingsServerEntity(serverSettings);
        }

        #endregion

        #region Node Colors

        /// <summary>
        /// Saves the Imported Node Colors
        /// </summary>
        /// <param name="resource">The Session-User.</param>
        /// <param name="importedNodeColorCollection">The Node Colors to be imported.</param>
        /// <param name="spaPackageImportResult">The SpaPackageImportresult containing Imported objects.</param>
        /// <param name="overwriteNonVersionedItems">True if need to overwrite the existing based on Name else False.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKeys", Justification = "ok")]
        public void SaveNodeColors(ResourceIdentity resource, NodeColorCollection importedNodeColorCollection, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            // Validate Parameter
            ArgumentValidator.ValidateForNotNull("importedHotkeyMappingCollection", importedNodeColorCollection);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            // Prepare server objects.
            var serverWriter = new ServerWriter();
            var serverReader = new ServerReader();
            var serverSettings = serverReader.GetServerSettings();
            var nodeColorCollectionInDb = serverSettings.ServerEntity.NodeColors;

            // Prepare server settings to be updated.
            if (resource != null)
            {
                serverSettings.LastModifiedBy = resource.Id;
            }

            // Prepare Rollback Log
            if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
            {
                spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                spaPackageImportResult.RollbackLog.ModifiedItems.NodeColors.AddRange(nodeColorCollectionInDb);
            }

            // When the server has no node colour collection, the import loop is skipped and no
            // colours are added.
            if (nodeColorCollectionInDb != null)
            {
                foreach (var nodeColor in importedNodeColorCollection)
                {
                    // Colours are matched by NodeColorGroup, so each group holds at most one entry
                    // per import pass.
                    var existingNodeColor = nodeColorCollectionInDb.FirstOrDefault(p => p.NodeColorGroup == nodeColor.NodeColorGroup);
                    if (existingNodeColor != null)
                    {
                        if (overwriteNonVersionedItems)
                        {
                            nodeColorCollectionInDb.Remove(existingNodeColor);
                            nodeColorCollectionInDb.Add(nodeColor);
                        }
                    }
                    else
                    {
                        nodeColorCollectionInDb.Add(nodeColor);
                    }
                }
            }

            // Save server settings.
            serverWriter.UpdateServerSettingsServerEntity(serverSettings);
        }

        #endregion

        #region Document Type Chunk Settings

        /// <summary>
        /// Saves the Imported Document Type Chunk Settings
        /// </summary>
        /// <param name="resource">The Session-User.</param>
        /// <param name="importedDocumentTypeChunkings">The Document Type Chunk Settings to be imported.</param>
        /// <param name="spaPackageImportResult">The SpaPackageImportresult containing Imported objects.</param>
        /// <param name="overwriteNonVersionedItems">True if need to overwrite the existing based on Name else False.</param>
        public void SaveDocumentTypeChunkSettings(ResourceIdentity resource, DocumentTypeChunkingConfigurationCollection importedDocumentTypeChunkings, SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems)
        {
            // Validate Parameter
            ArgumentValidator.ValidateForNotNull("importedDocumentTypeChunkings", importedDocumentTypeChunkings);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            // Prepare server objects.
            var serverWriter = new ServerWriter();
            var serverReader = new ServerReader();
            var serverSettings = serverReader.GetServerSettings();
            // Like the hot keys and node colours, this collection belongs to serverSettings, so
            // the changes are saved with it. Nothing is written to the rollback log for chunk
            // settings.
            var documentTypeChunkingsInDb = serverSettings.ServerEntity.AIRagSettings.MimeTypeChunkingConfiguration.DocumentTypesChunkingConfigurations;

            // Prepare server settings to be updated.
            if (resource != null)
            {
                serverSettings.LastModifiedBy = resource.Id;
            }

            foreach (var docTypeConfiguration in importedDocumentTypeChunkings)
            {
                // The match is on DocumentTypeIdentity.Id. A configuration whose
                // DocumentTypeIdentity is null would throw here. The variable name is reused from
                // the node colour code but holds a chunking configuration.
                var existingNodeColor = documentTypeChunkingsInDb.FirstOrDefault(p => p.DocumentTypeIdentity.Id == docTypeConfiguration.DocumentTypeIdentity.Id);
                if (existingNodeColor != null)
                {
                    if (overwriteNonVersionedItems)
                    {
                        documentTypeChunkingsInDb.Remove(existingNodeColor);
                        documentTypeChunkingsInDb.Add(docTypeConfiguration);
                    }
                }
                else
                {
                    documentTypeChunkingsInDb.Add(docTypeConfiguration);
                }
            }

            // Save server settings.
            serverWriter.UpdateServerSettingsServerEntity(serverSettings);
        }

        #endregion

        #region Document Type Retention Policy

        /// <summary>
        /// Saves the Imported Document Type Retention Policies
        /// </summary>
        /// <param name="resource">The Session-User.</param>
        /// <param name="importedDocumentTypeRetentionPolicies">The Document Type Retention Policies to be imported.</param>
        /// <param name="spaPackageImportResult">The SpaPackageImportresult containing Imported objects.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKeys", Justification = "ok")]
        public void SaveDocumentTypeRetentionPolicies(ResourceIdentity resource, DocumentTypeRetentionPolicyCollection importedDocumentTypeRetentionPolicies, SpaPackageImportResult spaPackageImportResult)
        {
            // Validate Parameter
            ArgumentValidator.ValidateForNotNull("importedHotkeyMappingCollection", importedDocumentTypeRetentionPolicies);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            // With an empty import, the settings are neither read nor written, so LastModifiedBy
            // is left unchanged.
            if (importedDocumentTypeRetentionPolicies.Count > 0)
            {
                // Prepare server objects.
                var serverWriter = new ServerWriter();
                var serverReader = new ServerReader();
                var serverSettings = serverReader.GetServerSettings();
                var documentTypeRetentionPoliciesInDb = serverSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies;

                // Prepare server settings to be updated.
                if (resource != null)
                {
                    serverSettings.LastModifiedBy = resource.Id;
                }

                // This reads AllowSolutionRollback from freshly loaded settings, not from
                // GlobalSettings as the other methods do.
                bool allowRollback = serverSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null;

                foreach (var documentTypeRetentionPolicy in importedDocumentTypeRetentionPolicies)
                {
                    // An existing policy with the same Id is always replaced. There is no
                    // overwrite flag on this method, so the import takes precedence.
                    var existingDocumentTypeRetentionPolicy = documentTypeRetentionPoliciesInDb.FirstOrDefault(p => p.Id == documentTypeRetentionPolicy.Id);
                    if (existingDocumentTypeRetentionPolicy != null)
                    {
                        documentTypeRetentionPoliciesInDb.Remove(existingDocumentTypeRetentionPolicy);
                        documentTypeRetentionPoliciesInDb.Add(documentTypeRetentionPolicy);

                        if (allowRollback)
                        {
                            // The replaced policy, not the imported one, goes into ModifiedItems,
                            // so a rollback can restore the previous value.
                            spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                            spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueDocumentTypeRetentionPolicy(existingDocumentTypeRetentionPolicy);
                        }
                    }
                    else
                    {
                        documentTypeRetentionPoliciesInDb.Add(documentTypeRetentionPolicy);
                        if (allowRollback)
                        {
                            // New policies are logged under NewItems so a rollback can remove
                            // them.
                            spaPackageImportResult.RollbackLog.InitializeNewItems();
                            spaPackageImportResult.RollbackLog.NewItems.AddUniqueDocumentTypeRetentionPolicy(documentTypeRetentionPolicy);
                        }
                    }
                }

                // Save server settings.
                serverWriter.UpdateServerSettingsServerEntity(serverSettings);
            }
        }

        #endregion

        #region Validators


        /// <summary>
        /// Retrieve global validators in export SPA package or group.
        /// </summary>
        /// <param name="documentGroups">Document groups.</param>
        /// <param name="folderTypes">Folder types.</param>
        /// <returns>The identities of the global validators found.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        public ValidatorIdentityCollection GetValidatorsInDocumentAndFolderTypes(DocumentGroupCollection documentGroups, FolderTypeCollection folderTypes)
        {
            var globalValidatorCollection = new ValidatorIdentityCollection();

            // Both helpers add to the same collection, so validators used by groups and by folder
            // types are collected together.
            GetGlobalValidatorsInDocumentGroups(documentGroups, globalValidatorCollection);
            GetGlobalValidatorsInFolderTypes(folderTypes, globalValidatorCollection);

            return globalValidatorCollection;
        }

        /// <summary>
        /// Retrieve formatters in global field validator.
        /// </summary>
        /// <param name="globalFieldValidators">Global field validators.</param>
        /// <param name="allFormattersIdentity">Formatter identities.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "OK")]
        public void GetFormattersInGlobalFieldValidators(GlobalFieldValidatorCollection globalFieldValidators, FormatterIdentityCollection allFormattersIdentity)
        {
            ArgumentValidator.ValidateForNotNull("allFormattersIdentity", allFormattersIdentity);

            if (globalFieldValidators != null)
            {
                foreach (GlobalFieldValidator globalFieldValidator in globalFieldValidators)
                {
                    // Validators with an empty Identity.Id are skipped, so unsaved validators add
                    // no formatters.
                    if (globalFieldValidator != null && !String.IsNullOrEmpty(globalFieldValidator.Identity.Id))
                    {
                        // Only date validators carry a formatter. AddUniqueFormatter keeps a
                        // formatter shared by several validators from being listed twice.
                        if (globalFieldValidator.Validator.FieldValidatorType == FieldValidatorType.Date)
                        {
                            allFormattersIdentity.AddUniqueFormatter(((DateValidator)globalFieldValidator.Validator).FormatterIdentity);
                        }
                    }
                }
            }
        }

        #endregion

        #region PDF Generation Profile

        /// <summary>
        /// The UpdateOldPdfGenerationProfile
        /// After the replacement of the ComplianceMode, so that older profiles data to the corresponding compliance mode.
        /// </summary>
        /// <param name="pdfGenerationProfile">The pdfGenerationProfile to update</param>
        public void UpdateOldPdfGenerationProfile(PdfGenerationProfile pdfGenerationProfile)
        {
            ArgumentValidator.ValidateForNotNull("PdfGenerationProfile", pdfGenerationProfile);
            // Profiles saved before PdfAComplianceMode existed carry the old PdfCompliance flag.
            // This block maps them to the new mode and then clears the flag, so running it a
            // second time on the same profile changes nothing.
            if (pdfGenerationProfile.PdfCompliance)
            {
                // Only Version6, PdfA1A and PdfA1B map to A1. Every other PdfVersion value,
                // including any added later, falls through to A3.
                if (pdfGenerationProfile.PdfVersion == CapturePdfVersion.Version6 ||
                    pdfGenerationProfile.PdfVersion == CapturePdfVersion.PdfA1A ||
                    pdfGenerationProfile.PdfVersion == CapturePdfVersion.PdfA1B)
                {
                    pdfGenerationProfile.PdfAComplianceMode = PdfAComplianceMode.A1;
                }
                else
                {
                    pdfGenerationProfile.PdfAComplianceMode = PdfAComplianceMode.A3;
                }

                // Clearing the flag marks the profile as converted, so its PdfAComplianceMode is
                // never recomputed from PdfVersion again.
                pdfGenerationProfile.PdfCompliance = false;
            }
        }

        #endregion
    }
}
