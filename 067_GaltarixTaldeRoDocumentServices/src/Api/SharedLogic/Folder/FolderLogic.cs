using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Folder
{
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Extensions.Logical;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Helpers;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
    using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Document;
    using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Field;
    using Galtarix.TaldeRo.DocumentServices.Context;


    /// <summary>
    /// Class that handles the folder methods
    /// </summary>
    internal static class FolderLogic
    {
        #region Methods
        /// <summary>
        /// Sets the folder state.
        /// </summary>
        /// <param name="dlFolder">Data Accessor.</param>
        /// <param name="activity">Actiivty type.</param>
        /// <param name="flag">Folder state.</param>
        /// <param name="errorDescription">The error description.</param>
        internal static void SetFolderState(IFolder dlFolder, ActivityType activity, bool flag, string errorDescription = null)
        {
            dlFolder.ReviewValid = flag;
            dlFolder.ErrorDescription = errorDescription;
        }

        /// <summary>
        /// Sets the state of the folder field.
        /// </summary>
        /// <param name="dlFolder">DL Folder.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <param name="activity">The activity.</param>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        /// <param name="errorMsg">The error message.</param>
        internal static void SetFolderFieldState(IFolder dlFolder, FieldIdentity fieldIdentity, ActivityType activity, bool flag, string errorMsg = "")
        {
            var fieldId = fieldIdentity.FieldId;
            IField dlField = FieldLogic.GetDataLayerFieldByIdOrName(dlFolder.Fields, fieldId, true);
            // The lookup may match by name, so the id is read back from the resolved field; the
            // logical layer calls below always receive the real field id.
            fieldId = dlField.Id;
            // Verification tracks its own flag through SetFieldVerified and SetFieldNotVerified
            // and leaves the valid state alone; every other activity drives the valid state
            // instead.
            if (activity == ActivityType.VerificationActivity)
            {
                if (flag)
                {
                    LogicalLayerApi.SetFieldVerified(dlFolder, fieldId);
                }
                else
                {
                    LogicalLayerApi.SetFieldNotVerified(dlFolder, fieldId);
                }

                // The in-memory Verified flag is set directly as well as through the logical layer
                // call above.
                dlField.Verified = flag;
            }
            else
            {
                bool preserveExtractionConfident = (activity == ActivityType.Extraction || activity == ActivityType.Classification);

                if (flag)
                {
                    // These three values are captured before SetFieldValid so the checks below can
                    // compare against the state as it was before the call.
                    bool wasConfident = dlField.ExtractionConfident;
                    bool wasValid = dlField.Valid;
                    bool wasDirty = dlField.Dirty;
                    LogicalLayerApi.SetFieldValid(dlFolder, fieldId);

                    // Extraction and classification keep the confidence flag from before
                    // SetFieldValid, since that call may change it; only other non-verification
                    // activities let the new value stand.
                    if (preserveExtractionConfident)
                    {
                        dlField.ExtractionConfident = wasConfident;
                    }

                    // If the valid state did not change, setting it to valid should not make it dirty
                    if (dlField.Valid == wasValid && dlField.Dirty && !wasDirty)
                    {
                        // Force the dirty state back for equal fields
                        dlField.Dirty = wasDirty;
                    }
                }
                else
                {
                    LogicalLayerApi.SetFieldInvalid(dlFolder, fieldId, errorMsg);
                }
            }
        }

        /// <summary>
        /// Overrides the folder problem.
        /// </summary>
        /// <param name="folder">The folder.</param>
        internal static void OverrideFolderProblem(IFolder folder)
        {
            LogicalLayerApi.OverrideProblem(folder);
        }

        /// <summary>
        /// Restores the folder problem.
        /// </summary>
        /// <param name="folder">The folder.</param>
        internal static void RestoreFolderProblem(IFolder folder)
        {
            LogicalLayerApi.RestoreProblem(folder);
        }

        /// <summary>
        /// Updates the folder field validation data.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="fieldValidationData">The field validation data.</param>
        /// <param name="activityType">Type of the activity.</param>
        internal static void UpdateFolderFieldValidationData(IFolder folder, FieldValidationData fieldValidationData, ActivityType activityType)
        {
            // Updates the given fields
            var fields = folder.Fields;
            // Items are grouped by field id so each field is looked up and wrapped in a Field only
            // once, and several items for the same field all build up on one changedField. Two
            // items for field "A" share one wrapper, and the second value update starts from the
            // first one's result.
            var fieldGroups = fieldValidationData.FieldValidationDataItems.GroupBy(f => f.FieldIdentity.FieldId);
            foreach (var fieldGroup in fieldGroups)
            {
                var dlField = FieldLogic.GetDataLayerFieldById(fields, fieldGroup.Key, true);
                var changedField = new Field(dlField, true);
                foreach (var item in fieldGroup)
                {
                    var fieldIdentity = item.FieldIdentity;
                    bool flag = item.IsValid;
                    // Error text is passed only for invalid items; a valid item always clears it
                    // with an empty string.
                    SetFolderFieldState(folder, fieldIdentity, activityType, flag, (flag ? "" : item.ErrorDescription));
                    if (item.UpdateValue)
                    {
                        FieldManager.UpdateFieldValue(changedField, changedField.Type, item.FieldValue, item.FieldTextValue);
                        UpdateFieldInMemory(folder, fieldIdentity, dlField, changedField, UpdateFieldAction.None, activityType);
                    }
                }
            }

            // Saving the validation data and ensuring consistency come after every field has been
            // updated, so they see the final state of all fields.
            FieldLogic.SaveFieldValidationData(folder, fieldValidationData);
            LogicalLayerApi.EnsureConsistency(folder);
        }

        /// <summary>
        /// Returns a subset (according to the parameters) of the folder validation summary.
        /// </summary>
        /// <param name="folder">The folder</param>
        /// <param name="getDocuments">Indicates whether to load the folder documents</param>
        /// <param name="getSubFolders">Indicates whether to load the sub folders</param>
        /// <param name="getFieldValidationResults">Indicates whether to load the field validation results</param>
        /// <param name="activityType">One of (classification, extraction, or verification)</param>
        internal static FolderValidationSummary GetFolderValidationSummary(IFolder folder, bool getDocuments, bool getSubFolders, bool getFieldValidationResults, ActivityType activityType)
        {
            // The sub-folder summary option is the base when sub folders are asked for, otherwise
            // the plain folder summary; LoadDocuments is OR-ed on top, so these are flag values
            // that combine.
            var loadOptions = getSubFolders ? Galtarix.CEBPM.ThinClient.DocumentServices.FolderLoadOptions.SubFolderSummary : Galtarix.CEBPM.ThinClient.DocumentServices.FolderLoadOptions.FolderSummary;
            if (getDocuments)
            {
                loadOptions |= Galtarix.CEBPM.ThinClient.DocumentServices.FolderLoadOptions.LoadDocuments;
            }

            var ret = new FolderValidationSummary(folder, activityType, loadOptions);
            if (getFieldValidationResults)
            {
                var validationResults = FieldLogic.GetValidationResults(folder);
                ret.ValidationResults = validationResults.BinaryResults;
                ret.TextValidationResults = validationResults.TextResults;
            }

            return ret;
        }

        /// <summary>
        /// Updates the field in memory.
        /// </summary>
        /// <param name="dlFolder">The data access.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <param name="dlField">The data layer field.</param>
        /// <param name="changedField">The field containing the values to set.</param>
        /// <param name="fieldAction">The field action.</param>
        /// <param name="activityType">Type of the activity.</param>
        internal static void UpdateFieldInMemory(IFolder dlFolder, FieldIdentity fieldIdentity, IField dlField, BaseField changedField, UpdateFieldAction fieldAction, ActivityType activityType)
        {
            var isTableField = fieldIdentity.TableColumn >= 0;
            // Confirm and Override are treated as verification even when the activity itself is
            // not verification.
            var isVerificationActivity = activityType == ActivityType.VerificationActivity || fieldAction == UpdateFieldAction.Confirm || fieldAction == UpdateFieldAction.Override;
            // Read-only fields are skipped without a word: neither the value update nor the field
            // action runs, and no error is raised.
            if (!dlField.IsReadOnly)
            {
                FieldLogic.UpdateFieldInMemory(fieldIdentity, dlField, changedField, fieldAction, activityType);
                FieldActionHelper.ProcessFieldAction(
                    fieldAction,
                    dlFolder,
                    null,
                    true,
                    fieldIdentity,
                    dlField,
                    changedField,
                    isTableField,
                    isVerificationActivity);
            }
        }

        /// <summary>
        /// Finds the document.
        /// </summary>
        /// <param name="docId">The document id.</param>
        /// <param name="folder">The folder.</param>
        /// <returns>IDocument document.</returns>
        internal static IDocument FindDocument(string docId, IFolder folder)
        {
            var dlDoc = folder.FindDocument(docId);
            if (dlDoc == null)
            {
                // A missing document is reported as an argument error naming both ids, so callers
                // never get null back.
                throw new ArgumentException(string.Format("Document with id '{0}' not found in folder '{1}'", docId, folder.Id));
            }

            return dlDoc;
        }

        /// <summary>
        /// Gets or Creates a folder.
        /// </summary>
        /// <param name="accessor">The data accessor.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="folderTypeXml">The folder type as xml</param>
        /// <param name="folderProps">The properties.</param>
        /// <param name="loadOptions">The folder load options</param>
        /// <returns>Tuple folderid, newly created folder.</returns>
        internal static Tuple<string, IFolder> GetOrCreateFolder(IDataAccessor accessor, string folderId, string folderTypeXml, IEnumerable<FieldIdentityValuePair> folderProps, Galtarix.TaldeRo.DocumentServices.Context.FolderLoadOptions loadOptions)
        {
            // A non-blank id loads the existing folder. A null, empty or whitespace id creates a
            // new root folder, and its generated id is returned in the tuple.
            if (!string.IsNullOrWhiteSpace(folderId))
            {
                return new Tuple<string, IFolder>(folderId, accessor.GetFolder(folderId, loadOptions));
            }

            var dlRepository = accessor.GetRepository();
            // The repository session is used to create the folder only when the load options
            // require a lock.
            var sessionId = loadOptions.RequiresLock ? dlRepository.SessionId : null;
            var dlFolder = sessionId == null ? dlRepository.CreateRootFolder() : dlRepository.CreateRootFolder(sessionId);
            SetupRootFolder(dlFolder, folderTypeXml, folderProps, accessor.ContextInfo.folderNameTemplates, accessor.ContextInfo.ActivityType);
            return new Tuple<string, IFolder>(dlFolder.Id, dlFolder);
        }

        /// <summary>
        /// Sets up a new root folder.
        /// </summary>
        /// <param name="folder">The folder to set up.</param>
        /// <param name="folderTypeXml">The folder type xml.</param>
        /// <param name="folderProps">The folder properties.</param>
        /// <param name="folderNameTemplates">The folder name patterns.</param>
        /// <param name="activity">The currnet activity type.</param>
        internal static void SetupRootFolder(IRootFolder folder, string folderTypeXml, IEnumerable<FieldIdentityValuePair> folderProps, IList<string> folderNameTemplates, ActivityType activity)
        {
            // Any failure while parsing the type xml becomes InvalidFolderDefinition and the
            // original exception is dropped, so callers see a single error code.
            try
            {
                folder.SetFolderTypeFromXml(folderTypeXml);
            }
            catch (Exception)
            {
                throw new DocumentServicesException(DSErrorCode.InvalidFolderDefinition);
            }

            // Naming templates are applied before the properties below, and at this point only
            // folder templates are passed in, with no document templates.
            if (folderNameTemplates != null)
            {
                UpdateFolderNamePattern(folderNameTemplates, null, folder);
            }

            if (folderProps != null)
            {
                foreach (var p in folderProps)
                {
                    // System properties are tried first; only a field id that is not a system
                    // property falls through to the ordinary field update.
                    if (!Galtarix.CEBPM.ThinClient.DocumentServices.Folder.SetSystemPropertyValue(folder, p.FieldIdentity.FieldId, p.Value))
                    {
                        // One set of properties is for both doc and folder props. FindAndUpdateFieldValue will determine which one the field belongs to.
                        FieldLogic.FindAndUpdateFieldValue(folder.Fields, p, string.IsNullOrEmpty(folder.Id), activity);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the name pattern for all documents in the folder, and optionally all documents in subfolders aswell.
        /// </summary>
        /// <param name="folderNameTemplates">The folder name template (array of string with index being the level).</param>
        /// <param name="documentNameTemplates">The document name template.</param>
        /// <param name="folder">The current folder to apply it to (recursive function).</param>
        internal static void UpdateFolderNamePattern(IList<string> folderNameTemplates, IDictionary<string, string> documentNameTemplates, IFolder folder)
        {
            if (folder != null)
            {
                // The folder's level picks its template: level 0 uses entry 0, and a folder deeper
                // than the list has no folder template and keeps its name.
                int level = folder.Level;

                // Update the name for the folder, only if the folder is not read only.
                if (folderNameTemplates != null && level < folderNameTemplates.Count)
                {
                    var nameTemplate = folderNameTemplates[level];
                    // The template is set only when it differs from the current one, which avoids
                    // needless changes; read-only folders and folders without a type are left as
                    // they are.
                    if (!folder.IsReadOnly && (folder.FolderType != null) && (folder.FolderType.NameTemplate != nameTemplate))
                    {
                        folder.SetNamingTemplate(nameTemplate);
                    }
                }

                var subFoldersColl = folder.Subfolders;
                var docColl = folder.Documents;

                if (documentNameTemplates != null && documentNameTemplates.Count > 0)
                {
                    // For each document in folder, update the name if supported
                    foreach (IDocument doc in docColl)
                    {
                        DocumentLogic.UpdateDocumentNamePattern(documentNameTemplates, doc);
                    }
                }

                // Call update recursively for sub folders if we have a document name template or a folder name pattern
                if ((documentNameTemplates != null && documentNameTemplates.Count > 0) || (folderNameTemplates != null && folderNameTemplates.Count > 0))
                {
                    // For each folder, update
                    foreach (IFolder subFolder in subFoldersColl)
                    {
                        UpdateFolderNamePattern(folderNameTemplates, documentNameTemplates, subFolder);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the parent folder parameters.
        /// </summary>
        /// <param name="check">The parameter check.</param>
        /// <param name="isBatchMode">If set to <c>true</c> [is batch mode].</param>
        /// <param name="parentId">The parent folder id.</param>
        /// <param name="folderTypeXml">The folder type xml.</param>
        /// <param name="folderProps">The folder properties.</param>
        /// <returns>The folder type xml</returns>
        internal static string CheckParentFolder(Checker check, bool isBatchMode, string parentId, string folderTypeXml, IEnumerable<FieldIdentityValuePair> folderProps = null)
        {
            if (string.IsNullOrWhiteSpace(parentId))
            {
                // In batch mode a blank parent id is rejected, so root folders can only be created
                // outside a batch.
                if (isBatchMode)
                {
                    check.Parameter(parentId, "parentId").ExceptionFactory.ThrowArgumentException("ParentId must be specified. Root folders cannot be created in a batch context.");
                }

                // With no explicit type xml, the value is taken from the property matching this
                // fixed id. If there is no properties list or no match, it stays null and the
                // check below rejects it.
                if (folderTypeXml == null)
                {
                    var namePatternField = folderProps == null ? null : folderProps.FirstOrDefault(p => p.GetId() == "87CD1C8417224896876BC80C77D21A01");
                    // string.Concat turns the value into a string and gives an empty string for a
                    // null value, which the following whitespace check then rejects.
                    folderTypeXml = (namePatternField != null ? string.Concat(namePatternField.Value) : null);
                }

                check.Parameter(folderTypeXml, "folderTypeXml").IsNotNullOrWhiteSpace();
            }
            else
            {
                // When a parent id is given, only its format is checked, and the type xml is
                // returned exactly as it was passed in.
                check.Parameter(parentId, "parentId").IsValidId();
            }

            return folderTypeXml;
        }
        #endregion
    }
}
