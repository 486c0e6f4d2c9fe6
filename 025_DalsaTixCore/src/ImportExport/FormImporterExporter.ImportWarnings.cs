/*
 * Builds the warning and duplicate reports for a form import and runs several import steps whose
 * results feed those reports. The helpers for static data lists, entity definitions, custom
 * service groups and scan profiles each return a ProcessImportDuplicateItemCollection of items
 * that were already present. The two Create…WarningsCollection methods turn the string collections
 * in a FormsImportOutput into a FormImportError with one FormsImportWarningsInfo per non-empty
 * category, or null when there is nothing to report. ImportLegacyHeaderForm upgrades and saves one
 * exported form, then adds its control and action warnings, or an error entry, to the caller's
 * FormImportErrorCollection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Server;
using DalsaTix.Core.Upgrade;
using DalsaTix.Core.Upgrade.Forms;

namespace DalsaTix.Core.ImportExport
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is valid.")]
    public partial class FormImporterExporter
    {
        /// <summary>
        /// Both password methods use this constant: EncryptionUpgrader takes it as the protection
        /// key, and PasswordEncryption derives the AES salt from it. Changing it changes the result
        /// of both paths, so passwords saved under the old value would no longer match.
        /// </summary>
        private const string WebServiceProtectionKey = "<web-service-protection-key>";

        /// <summary>Attempt to update encrypted passwords</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        private void UpdateEncryptedPasswordsForAes()
        {
            // A null or empty web service list returns at once, so no ServerReader is created and
            // no security key is read.
            if (formInfo.WebServices != null && formInfo.WebServices.Count > 0)
            {
                var sr = new ServerReader();
                // The server security key is read once and reused for every web service in the
                // loop.
                string securityKey = sr.GetSecurityKey();

                foreach (WebService ws in formInfo.WebServices)
                {
                    // The stored password is replaced in place by whatever UpdateEncryptedData
                    // returns for the protection key, the current password and the server key. No
                    // exception is handled here, so one failing service stops the loop and leaves
                    // the later services unchanged.
                    ws.WebServiceSettingsEntity.Password = EncryptionUpgrader.UpdateEncryptedData(WebServiceProtectionKey, ws.WebServiceSettingsEntity.Password, securityKey);
                }
            }
        }

        /// <summary>Attempt to update encrypted passwords</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        private void UpdateEncryptedPasswords()
        {
            if (formInfo.WebServices != null && formInfo.WebServices.Count > 0)
            {
                var sr = new ServerReader();
                // One key serves both the decryption attempt and the re-encryption in the catch
                // block.
                string securityKey = sr.GetSecurityKey();

                foreach (WebService ws in formInfo.WebServices)
                {
                    // Each service is handled on its own, so a failure in one service's decryption
                    // affects only that service.
                    try
                    {
                        // Any exception from this call moves to the conversion path below. A call
                        // that succeeds leaves the Password field to whatever DecryptPassword does
                        // with it.
                        ws.DecryptPassword(ws.WebServiceSettingsEntity, securityKey);
                    }
                    catch
                    {
                        // Fallback: the password is decrypted with PasswordEncryptionConverter,
                        // using the web service's identity name as the key input.
                        string decryptedPassword = PasswordEncryptionConverter.DecryptPassword(ws.WebServiceSettingsEntity.Password, ws.WebServiceIdentity.Name);
                        string salt = PasswordEncryption.GetAesSaltValue(WebServiceProtectionKey);
                        
                        // The plain password is encrypted again with the salt derived from the
                        // protection key and the server security key, and it replaces the stored
                        // value.
                        ws.WebServiceSettingsEntity.Password = PasswordEncryption.EncryptPassword(decryptedPassword, salt, securityKey);
                    }
                }
            }
        }

        private ProcessImportDuplicateItemCollection ImportStaticDataLists(FormImportOptions formImportOptions)
        {
            // Starts as an empty result, so when no branch runs the caller gets the DuplicateData
            // of a fresh object.
            ProcessImportItemValidationData result = new ProcessImportItemValidationData();
            // Three cases: OverwriteExistingStaticDataLists and Overwrite both true calls
            // AddStaticDataLists with overwrite true; OverwriteExistingStaticDataLists true and
            // Overwrite false calls it with false; OverwriteExistingStaticDataLists false imports
            // no lists at all. In each case a null or empty StaticLists also skips the call.
            if (formImportOptions.ProcessImportOptions.OverwriteExistingStaticDataLists && formImportOptions.Overwrite)
            {
                if (formInfo.StaticLists != null && formInfo.StaticLists.Count > 0)
                {
                    result = serverRepository.AddStaticDataLists(formInfo.StaticLists, resource, true);
                }
            }
            else if (formImportOptions.ProcessImportOptions.OverwriteExistingStaticDataLists //No override
                     && formInfo.StaticLists != null && formInfo.StaticLists.Count > 0)
            {
                // With overwrite false, lists that already exist are reported in the returned
                // DuplicateData.
                result = serverRepository.AddStaticDataLists(formInfo.StaticLists, resource, false);
            }
            return result.DuplicateData;
        }

        private ProcessImportDuplicateItemCollection ImportEntities(FormImportOptions formImportOptions)
        {
            ProcessImportItemValidationData result = new ProcessImportItemValidationData();
            // Same three-way choice as ImportStaticDataLists, keyed on
            // OverwriteExistingEntityDefinitions and Overwrite.
            if (formImportOptions.ProcessImportOptions.OverwriteExistingEntityDefinitions && formImportOptions.Overwrite)
            {
                if (formInfo.Entities != null && formInfo.Entities.Count > 0)
                {
                    // Only the last argument differs between the two calls. The third argument is
                    // true in both, and DataFormat.Identity is passed in both.
                    result = serverRepository.AddEntityDefinitions(formInfo.Entities, resource, true, DataFormat.Identity, true);
                }
            }
            else if (formImportOptions.ProcessImportOptions.OverwriteExistingEntityDefinitions //No override
                     && formInfo.Entities != null && formInfo.Entities.Count > 0)
            {
                // Overwrite is false here, so existing definitions come back in DuplicateData
                // instead of being replaced.
                result = serverRepository.AddEntityDefinitions(formInfo.Entities, resource, true, DataFormat.Identity, false);
            }
            return result.DuplicateData;
        }

        private ProcessImportDuplicateItemCollection ImportCustomServiceGroups()
        {
            ProcessImportItemValidationData result = new ProcessImportItemValidationData();
            // Starts as null and is passed by ref, so whatever the repository stores in it during
            // one group's import is passed on to the next group's call.
            Dictionary<CustomServiceGroup, CustomServiceGroup> groupMappings = null;
            foreach (CustomServiceGroup customServiceGroup in formInfo.CustomServiceGroups)
            {
                // Each group is imported with its own LastModifiedBy, not with the importing
                // resource. The result variable is reassigned on every pass.
                result = customActivityTypeRepository.ImportCustomServiceGroup(customServiceGroup, customServiceGroup.LastModifiedBy, ref groupMappings, false);
            }
            return result.DuplicateData;
        }

        private ProcessImportDuplicateItemCollection ImportScanVrsProfiles(FormImportOptions formImportOptions)
        {
            ProcessImportDuplicateItemCollection processDuplicateItemCollection = new ProcessImportDuplicateItemCollection();
            // When scan profiles are not being imported, the server settings are neither read nor
            // written, and an empty duplicate collection is returned.
            if (formImportOptions.ImportScanProfiles)
            {
                // Import the scan vrs profiles
                var reader = new ServerReader();
                var writer = new ServerWriter();
                // The current server settings are read, the imported profiles are merged into
                // their CaptureProfiles, and the whole settings object is written back once after
                // the loop.
                ServerSettings serverSettings = reader.GetServerSettings();
                // Set LastModifiedBy
                serverSettings.LastModifiedBy = resource.Id;
                // profiles holds a reference into serverSettings, so changes to its
                // ScanVrsProfiles list are part of the settings written at the end.
                CaptureProfiles profiles = serverSettings.ServerEntity.CaptureProfiles;
                foreach (ScanVrsProfile scanProfile in formInfo.ScanVrsProfiles)
                {
                    // Profiles that are null or have no identity are skipped silently; they are
                    // neither added nor reported.
                    if (scanProfile != null && scanProfile.Identity != null)
                    {
                        // Profiles match on Identity.Id only, so a profile with a new name and an
                        // existing id counts as the same profile.
                        int index = profiles.ScanVrsProfiles.FindIndex(profile => profile.Identity.Id == scanProfile.Identity.Id);
                        // Example: existing ids {1, 2} and imported ids {2, 3}. Id 3 is appended.
                        // Id 2 replaces the existing entry when Overwrite is set; otherwise id 2
                        // goes into the duplicate collection with its id and name, and the server
                        // copy stays.
                        if (index < 0)
                        {
                            profiles.ScanVrsProfiles.Add(scanProfile);
                        }
                        else
                        {
                            if (formImportOptions.Overwrite)
                            {
                                profiles.ScanVrsProfiles[index] = scanProfile;
                            }
                            else
                            {
                                ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem();
                                duplicateItem.Id = scanProfile.Identity.Id;
                                duplicateItem.Name = scanProfile.Identity.Name;
                                processDuplicateItemCollection.Add(duplicateItem);
                            }
                        }
                    }
                }
                // The write happens whenever scan profiles are imported, even if every profile was
                // a duplicate and nothing in the list changed.
                writer.UpdateServerSettings(serverSettings, resource, true);
            }
            return processDuplicateItemCollection;
        }

        /// <summary>
        /// Gives the imported item types the same category so they are grouped together. Each type
        /// is changed only when its import option is set.
        /// </summary>
        private void UpdateRelevantSolutionItemswithCategory(FormImportOptions formImportOptions, CategoryIdentity categoryIdentity)
        {
            if (formImportOptions.ImportNavigation)
            {
                // Navigation menus and security tokens are taken from legacyFormInfo, while
                // security roles and global variables below are taken from formInfo.
                foreach (NavigationMenu navigationMenu in legacyFormInfo.NavigationMenus)
                    navigationMenu.Category = categoryIdentity;
            }

            if (formImportOptions.ImportSecurityTokens)
            {
                // For tokens and roles the category goes on the Identity; for navigation menus and
                // global variables it is set on the object itself.
                foreach (SecurityToken securityToken in legacyFormInfo.SecurityTokens)
                    securityToken.Identity.Category = categoryIdentity;
            }

            if (formImportOptions.ImportSecurityRoles)
            {
                foreach (SecurityRole securityRole in formInfo.SecurityRoles)
                    securityRole.Identity.Category = categoryIdentity;
            }

            if (formImportOptions.ImportGlobalVariables)
            {
                foreach (SessionVariable globalVariable in formInfo.GlobalVariables)
                    globalVariable.Category = categoryIdentity;
            }
        }

        /// <summary>
        /// Joins the rule names with ", " and puts them into the localized duplicate-rules message.
        /// Example: ["A", "B", "C"] gives "A, B, C" as the format argument.
        /// </summary>
        private string GetRuleWarningText(StringCollection businessRulesWarningList)
        {
            var warningText = string.Empty;
            var displayText = string.Empty;

            // j counts items so the separator is left off after the last item only.
            int j = 0;
            foreach (string warningItem in businessRulesWarningList)
            {
                warningText += warningItem;
                if (j != businessRulesWarningList.Count - 1)
                    warningText += ", ";
                j = j + 1;
            }

            // An empty list gives an empty string rather than a message with nothing in it.
            if (businessRulesWarningList.Count > 0)
                displayText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportDefinitionDuplicateRulesf), warningText);
            return displayText;
        }

        /// <summary>
        /// Produces one sentence that names every dropped item under a feature label. It returns an
        /// empty string when there are no items or every item is empty.
        /// </summary>
        private string GetImportFailureWarning(StringCollection droppedItems, string featureName)
        {
            var dropItemsToString = string.Empty;
            var displayText = string.Empty;
            
            // Change individual items to a text string representing all duplicate drop items
            foreach (string drop in droppedItems)
            {
                // The separator depends on the text built so far, not on position, so leading
                // empty items do not produce a leading ", ".
                if (!string.IsNullOrEmpty(dropItemsToString))
                { 
                    dropItemsToString += ", ";
                }
                dropItemsToString += drop;
            }

            // Pluralising only appends "s" to the label, whatever it already ends with.
            if (droppedItems.Count > 1)
            {
                featureName += "s";
            }

            if (!string.IsNullOrEmpty(dropItemsToString))
            {
                // Example: featureName "Lookup" with ["Countries", "States"] gives "Lookups
                // Countries, States already exists and was not imported. Please check your
                // form(s)."
                displayText = string.Format(CultureInfo.InvariantCulture, "{0} {1} already exists and was not imported. Please check your form(s).", featureName, dropItemsToString);
            }
            return displayText;
        }

        /// <summary>
        /// Collects the form-level warnings from one form's upgrade output. Categories are checked
        /// in a fixed order, so the warning infos appear in that order. Returns null when every
        /// collection is empty, so callers can skip adding an entry.
        /// </summary>
        private FormImportError CreateControlAndActionWarningsCollection(FormsImportOutput importOutput)
        {
            var importError = new FormImportError();
            // Set by every branch that adds a warning. It decides between returning the error
            // object and returning null.
            bool controlFound = false;

            // Incorrect controls must add warning here
            if (importOutput.UnsupportedControlsWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.Controls;
                // The output's collection is assigned as it is, so each control warning stays a
                // separate entry.
                warningInfo.Warnings = importOutput.UnsupportedControlsWarningCollection;
                
                // The Warnings collection is created only when the first category is added. Each
                // branch repeats this check because any of them may be first.
                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                
                importError.Warnings.Add(warningInfo);
                controlFound = true;
            }

            if (importOutput.RedirectFormWarningsCollection.Count > 0)
            {
                // Redirect form warnings are joined into one entry: the localized prefix followed
                // directly by the items, separated by ", ". Example: items ["F1", "F2"] give
                // prefix + "F1, F2".
                var displayText = Strings.GetString(StringName.Suba628e4339b0342f784092cc7a983c46aiw);
                StringCollection RedirectFormWarningsCollection = importOutput.RedirectFormWarningsCollection;
                int k = 0;
                foreach (var redirectFormWarning in RedirectFormWarningsCollection)
                {
                    displayText += redirectFormWarning;
                    if (k < RedirectFormWarningsCollection.Count - 1)
                        displayText += ", ";
                    k = k + 1;
                }
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.RedirectForm;
                // Unlike the branches that assign a whole collection, this adds a single joined
                // string to the info's Warnings collection.
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                controlFound = true;
            }

            if (importOutput.FormActionsWarningsCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.FormActions;
                warningInfo.Warnings = importOutput.FormActionsWarningsCollection;
                
                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                controlFound = true;
            }

            if (importOutput.ReplacedControlsWarningCollection.Count > 0)
            {
                // Replaced controls use the same prefix-and-join pattern as redirect forms, but
                // with their own localized prefix.
                var displayText = Strings.GetString(StringName.Sube8d61670cb88485b8f24e80ecfbfb85H);
                StringCollection replacedControlsWarningCollection = importOutput.ReplacedControlsWarningCollection;
                int k = 0;
                foreach (var replacedControlItem in replacedControlsWarningCollection)
                {
                    displayText += replacedControlItem;
                    if (k < replacedControlsWarningCollection.Count - 1)
                        displayText += ", ";
                    k = k + 1;
                }
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.ReplacedControls;
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                controlFound = true;
            }

            if (importOutput.WorkQueueDefinitionWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.WorkQueueDefinitionWarning;

                // Work queue definition warnings are passed through as separate entries, the same
                // way as unsupported controls and form actions.
                warningInfo.Warnings = importOutput.WorkQueueDefinitionWarningCollection;

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                controlFound = true;
            }

            if (importOutput.UnsupportedFormsWarningCollection.Count > 0)
            {
                // Unsupported forms are joined into one entry after their localized prefix, the
                // same way as redirect forms and replaced controls.
                var displayText = Strings.GetString(StringName.Suba29acc5fb51c4bc2abd8c1ecde9a3ac9);
                StringCollection unsupportedFormsWarningCollection = importOutput.UnsupportedFormsWarningCollection;
                int k = 0;
                foreach (var unsupportedFormWarningItem in unsupportedFormsWarningCollection)
                {
                    displayText += unsupportedFormWarningItem;
                    if (k < unsupportedFormsWarningCollection.Count - 1)
                        displayText += ", ";
                    k = k + 1;
                }
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.UnsupportedForms;
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                controlFound = true;
            }

            // A FormImportError with no warnings is never returned. Callers test for null instead.
            if (controlFound == false)
            {
                return null;
            }
            return importError;
        }

        /// <summary>
        /// Builds the warnings for import-wide items, apart from the per-form control and action
        /// warnings. Web service, OAuth server and data model warnings are passed through as they
        /// are. Business rules and the dropped-item categories are first turned into one sentence
        /// each. Returns null when nothing was reported.
        /// </summary>
        private FormImportError CreateWarningsCollection(FormsImportOutput importOutput)
        {
            var importError = new FormImportError();
            bool warningFound = false;
            
            if (importOutput.WebServicesWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.WebServices;
                warningInfo.Warnings = importOutput.WebServicesWarningCollection;

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }

            if (importOutput.OAuthServersWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.OAuthServers;
                warningInfo.Warnings = importOutput.OAuthServersWarningCollection;

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }
            if (importOutput.DataModelWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.DataModelWarning;
                warningInfo.Warnings = importOutput.DataModelWarningCollection;

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }
            if (importOutput.BusinessRulesWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.BusinessRules;
                // The rule names go through GetRuleWarningText, so this category holds one
                // message, not one entry per rule.
                var displayText = GetRuleWarningText(importOutput.BusinessRulesWarningCollection);
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }
            if (importOutput.EntityDefinitionsWarningCollection.Count > 0)
            {
                // Entity definitions are the only category here that is dropped when the text is
                // empty, for example when every item in the collection is an empty string.
                var displayText = GetImportFailureWarning(importOutput.EntityDefinitionsWarningCollection, "Entity Definition");
                if (string.IsNullOrEmpty(displayText) == false)
                {
                    var warningInfo = new FormsImportWarningsInfo();
                    warningInfo.ImportWarningType = FormsImportWarningType.EntityDefinitions;
                    warningInfo.Warnings.Add(displayText);

                    if (importError.Warnings == null)
                    {
                        importError.Warnings = new FormsImportWarningsInfoCollection();
                    }
                    importError.Warnings.Add(warningInfo);
                    warningFound = true;
                }
            }
            if (importOutput.StaticDataWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.StaticData;
                // The static data and later categories add the message even if
                // GetImportFailureWarning returned an empty string.
                var displayText = GetImportFailureWarning(importOutput.StaticDataWarningCollection, "Lookup");
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }
            if (importOutput.GlobalVariablesWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.GlobalVariables;
                // The label passed here is already plural, and GetImportFailureWarning appends "s"
                // when there is more than one item.
                var displayText = GetImportFailureWarning(importOutput.GlobalVariablesWarningCollection, "Global Variables");
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }
            if (importOutput.SecurityDataItemsWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.SecurityTokens;
                var displayText = GetImportFailureWarning(importOutput.SecurityDataItemsWarningCollection, "Security Tokens");
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }
            if (importOutput.NavigationWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.Navigation;
                var displayText = GetImportFailureWarning(importOutput.NavigationWarningCollection, "Navigation");
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }
            if (importOutput.ScanProfilesWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.ScanProfile;
                var displayText = GetImportFailureWarning(importOutput.ScanProfilesWarningCollection, "Scan Profile");
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }
            if (importOutput.CategoriesWarningCollection.Count > 0)
            {
                var warningInfo = new FormsImportWarningsInfo();
                warningInfo.ImportWarningType = FormsImportWarningType.Categories;
                var displayText = GetImportFailureWarning(importOutput.CategoriesWarningCollection, "Category");
                warningInfo.Warnings.Add(displayText);

                if (importError.Warnings == null)
                {
                    importError.Warnings = new FormsImportWarningsInfoCollection();
                }
                importError.Warnings.Add(warningInfo);
                warningFound = true;
            }

            // Same contract as CreateControlAndActionWarningsCollection: null means there were no
            // warnings of any kind.
            if (warningFound == false)
            {
                return null;
            }
            return importError;
        }

        /// <summary>Imports the specified Header form.</summary>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        /// <param name="importErrorCollection">The import error collection.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <param name="exportedForm">The header form.</param>
        /// <returns>The identity of the Header form.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Ok")]
        private FormIdentity ImportLegacyHeaderForm(ResourceIdentity lastModifiedResource, FormImportErrorCollection importErrorCollection, CategoryIdentity categoryIdentity, ExportedForm exportedForm)
        {
            // Declared outside the try so the catch block can report the form identity when the
            // failure happens after the upgrade.
            Form importedFormToSave = null;

            try
            {
                var formUpgrader = new UpgradeForm();
                // A fresh output object collects only this form's upgrade warnings, which are
                // turned into a warning entry after the form is saved.
                var output = new FormsImportOutput();

                // The exported XML is converted using legacyFormInfo and the target category. Any
                // exception thrown here leaves importedFormToSave null.
                importedFormToSave = formUpgrader.Upgrade55Form(exportedForm.Xml, legacyFormInfo, categoryIdentity, output);
                // Local time is stamped, and the importing resource is recorded as the last
                // modifier.
                importedFormToSave.LastModifiedDateTime = DateTime.Now;
                importedFormToSave.LastModifiedByUser = lastModifiedResource.Id;
                // Lock and header settings from the export are cleared so the saved form is
                // unlocked and not tied to a header.
                importedFormToSave.LockedBy = null;
                importedFormToSave.HeaderIdentity = null;
                importedFormToSave.UseHeader = null;

                var formWriter = new FormWriter();
                // The form is saved before its warnings are built, so a save failure reports an
                // error and no warnings.
                formWriter.AddForm(importedFormToSave, false);

                FormImportError warningIdentities = CreateControlAndActionWarningsCollection(output);
                if (warningIdentities != null)
                {
                    // The warning entry gets a new identity that carries only the form name, not
                    // the saved form's full identity.
                    warningIdentities.Form = new FormIdentity { Name = importedFormToSave.FormIdentity.Name };
                    importErrorCollection.Add(warningIdentities);
                }
            }
            catch (System.Exception ex)
            {
                var importError = new FormImportError();
                importError.Error = ex.Message;
                // The error code comes from the platform SystemException or UserException when the
                // exception is one of them; any other exception gets the generic unknown import
                // error code.
                if (ex is DalsaTix.Common.ErrorHandling.SystemException systemException)
                {
                    importError.ErrorCode = (int)systemException.ErrorCode;
                }
                else if (ex is UserException userException)
                {
                    importError.ErrorCode = (int)userException.ErrorCode;
                }
                else
                {
                    importError.ErrorCode = (int)ErrorCode.ImportFormUnknowErrorf;
                }
                // This is null when the upgrade itself threw; it holds the upgraded form's
                // identity when the failure came later, for example during the save.
                importError.Form = importedFormToSave?.FormIdentity;
                importErrorCollection.Add(importError);
                // Failure is reported to the caller only through importErrorCollection and a null
                // return. The exception is not rethrown.
                return null;
            }
            // On success the caller receives the saved form's identity. Any warnings have already
            // been added to importErrorCollection.
            return importedFormToSave.FormIdentity;
        }
    }
}
