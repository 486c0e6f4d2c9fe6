/*
 * Builds, refreshes and validates the index fields that a client shows for a destination or
 * shortcut button, lists the buttons a user sees on a device, and runs directory-style lookups. A
 * field request goes through DestinationServiceHelper to find the destination and shortcut, then
 * through DestinationCoordinator to instantiate and connect an IDestination2. The fields then pass
 * through macro expansion, the scan and export settings filters, default-value filling and
 * choice-list checks before they are converted back to AdminDestinationField. The two settings
 * filters are instance fields that every call on one service object shares; the value-change and
 * submit paths cache settings fields out before the destination sees the list and restore them
 * afterwards. When DordalixEnvironment.IsTaldeRo is set, several paths add hidden fields, and they
 * return early while a split-login marker field is still invalid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel.Activation;
using Galtarix.Common.Destinations;
using Galtarix.Common.Destinations.FileSystem;
using Galtarix.Common.Destinations.GaltarixCapture;
using Galtarix.Common.Destinations.CMIS;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Common.Settings;
using Galtarix.DORDALIX.DataModel.Common.Settings.Export;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Client.Lookup;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.Coordinator;
using Galtarix.DORDALIX.Destinations.Coversheet;
using Galtarix.DORDALIX.Destinations.TaldeRo;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Error;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.TaldeRo.DORDALIX.Common;

namespace Galtarix.DORDALIX.Services.Implementation
{
    /// <summary>
    /// The service runs whether or not ASP.NET compatibility mode is enabled for the host. One
    /// instance owns the two settings filters below, so calls made on the same object share them.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DestinationService : RestHtmlServiceBase, IDestinationService
    {
        #region Private member fields
        /// <summary>
        /// Adds, caches, restores and validates the export-setting fields inside a field list.
        /// GetButtonConfigurationFields, GetButtonConfigurationOnValueChange and
        /// ValidateBeforeSubmit all reuse this instance.
        /// </summary>
        private readonly ExportSettingsUserOverride _exportSettingsFilter = new ExportSettingsUserOverride();
        /// <summary>
        /// Does the same work for scan-setting fields. It is used only when the requesting scanner
        /// passes ScannerNeedsScanOverrideUI, or when scan user override is on during submit.
        /// </summary>
        private readonly ScanSettingsUserOverride _scanSettingsFilter = new ScanSettingsUserOverride();
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(DestinationService));
        /// <summary>
        /// Name of the synthetic read-only error field that SetExceptionOnField appends. The
        /// value-change and submit paths drop every incoming field whose name starts with this
        /// text, so an old error does not carry into the next round.
        /// </summary>
        private const string DordalixValidationerror = "DORDALIX:ValidationError";
        /// <summary>
        /// Variable-type code that AddScanActivityFields compares against activity input and output
        /// variables to pick out folder variables.
        /// </summary>
        private const int FolderVariableType = 32759;
        /// <summary>
        /// Variable-type code that AddScanActivityFields compares against activity input and output
        /// variables to pick out document variables.
        /// </summary>
        private const int DocumentVariableType = 32760;
        #endregion

        #region IDestinationService Members
        /// <summary>
        /// Builds the first runtime field set for a button. GetButtonConfigurationFields supplies
        /// the fields and the validate-before-submit flag. Choice lists are then forced to allowed
        /// values, the resolved scan and export settings are attached, and IsValid is taken from
        /// the field values. A missing credential gives an empty user ID, and a missing destination
        /// context defaults to 2.
        /// </summary>
        public ButtonConfigurationResponse GetButtonConfiguration(ButtonConfigurationRequest request)
        {
            // The request language stays the thread culture until the using block ends, so
            // localisation and settings resolution below follow the caller's language.
            using (DordalixThreadCultureSwitch.PushCulture(request.Language))
            {
                var button = request.Button;

                // isRuntime is true, so page barcodes, metadata mapping and destination macros are
                // expanded. SavedFields, when it is non-empty, replaces the shortcut's stored
                // fields as the starting values.
                var fieldsTuple = GetButtonConfigurationFields(button, request.Credential != null ? request.Credential.User : "", request.SessionID, null, isRuntime: true, deviceID: request.DeviceID, destinationContext: request.DestinationContext ?? 2, transactionID: request.TransactionID, incomingFields: request.SavedFields);

                // A null request list means a value outside the suggested list falls straight back
                // to the first suggestion, because there is no earlier user choice to take
                // instead.
                ValidateRuntimeFieldChoiceLists(fieldsTuple.Item1, null);

                // A button with context 5 resolves its settings through the scan-activity lookup.
                // Any other context looks up the destination and shortcut by button ID.
                var scanAndExportSettings = GetScanAndExportSettings(request.Button, DordalixThreadCultureSwitch.Current.SupportedCulture);

                // AllFieldsValid ignores fields whose Value is null, so only fields that carry a
                // value and are marked invalid can make the response invalid.
                var response = new ButtonConfigurationResponse
                {
                    ValidateBeforeSubmit = fieldsTuple.Item2,
                    Fields = AdminDestinationFieldHelper.Instance.Convert(fieldsTuple.Item1),
                    ScanSettings = scanAndExportSettings.Item1,
                    ExportSettings = scanAndExportSettings.Item2,
                    IsValid = AllFieldsValid(fieldsTuple.Item1)
                };

                // On the TaldeRo platform, a split login/password field means the user must
                // sign in first. Scan-activity fields are not added yet, and the response is
                // forced valid so the client can continue to the login step.
                var skipScan = false;
                if (DordalixEnvironment.IsTaldeRo)
                {
                    if (fieldsTuple.Item1 != null)
                    {
                        var splitLoginPasswordField = DestinationBase.GetAllowSplitLoginPasswordField(fieldsTuple.Item1);
                        if (splitLoginPasswordField != null)
                        {
                            skipScan = true;
                            response.IsValid = true;
                        }
                    }
                }

                if (!skipScan)
                {
                    // Runs after the fields have been converted, so the hidden activity fields go
                    // straight into response.Fields and do not take part in the IsValid result
                    // computed above.
                    AddScanActivityFields(request.Button, response.Fields);
                }

                // Applies only when export user override is on and an OCR language value exists. A
                // stored list such as "eng,deu" is cut to its first entry "eng" in both value and
                // display value; a value without a comma passes unchanged.
                if (response.ExportSettings.UserOverrideEnabled
                    && response.ExportSettings.PdfOcrLanguage != null
                    && response.ExportSettings.PdfOcrLanguage.Value != null)
                {
                    if (response.ExportSettings.PdfOcrLanguage.Value.Value != null)
                    {
                        response.ExportSettings.PdfOcrLanguage.Value.Value = response.ExportSettings.PdfOcrLanguage.Value.Value.Split(',')[0];
                    }
                    if (response.ExportSettings.PdfOcrLanguage.Value.DisplayValue != null)
                    {
                        response.ExportSettings.PdfOcrLanguage.Value.DisplayValue = response.ExportSettings.PdfOcrLanguage.Value.DisplayValue.Split(',')[0];
                    }
                }

                return response;
            }
        }

        /// <summary>
        /// Takes the activity for the button, reads target folder and document IDs from its input
        /// variables and type IDs from its output variables, runs the error check, and then appends
        /// hidden fields that carry these values along with the scan.
        /// </summary>
        private void AddScanActivityFields(ClientButton requestButton, List<AdminDestinationField> responseIndexFields)
        {
            // Only buttons with context 5 carry a TaldeRo scan activity. Other buttons leave
            // the field list untouched.
            if (requestButton.ButtonContext == 5)
            {
                string buttonId = requestButton.ButtonID;
                // A TaldeRo session is fetched for the current DORDALIX user. Every TaldeRo
                // call below uses this session ID.
                string ktaSessionId = TaldeRoServiceHelper.GetSession(DordalixSession.CurrentSession.CurrentUserID).SessionId;

                // The activity name, node ID and embedded process count passed here all come from
                // the button's FormVersion through static helpers on
                // TaldeRoScanActivityDestination.
                var scanActivity = TaldeRoServiceHelper.TakeActivity(
                    ktaSessionId,
                    buttonId,
                    TaldeRoScanActivityDestination.GetActivityNameFromFormVersion(requestButton.FormVersion),
                    TaldeRoScanActivityDestination.GetNodeIdFromFormVersion(requestButton.FormVersion),
                    TaldeRoScanActivityDestination.GetEmbeddedProcessCountFromFormVersion(requestButton.FormVersion));

                string targetFolderId = null;
                string targetDocumentId = null;
                string targetFolderTypeId = null;
                string targetDocumentTypeId = null;

                string outputVarId = null;

                // When several input variables have the same type, the last one wins. Variables of
                // any other type are ignored.
                foreach (var variable in scanActivity.InputOutputVariables.InputVariables)
                {
                    if (variable.VariableType.Value == FolderVariableType)
                    {
                        targetFolderId = variable.Value.ToString();
                    }
                    else if (variable.VariableType.Value == DocumentVariableType)
                    {
                        targetDocumentId = variable.Value.ToString();
                    }
                }

                // Each matching output variable also looks up its folder or document type ID in
                // the activity's process. outputVarId ends up as the ID of the last folder or
                // document output variable that was seen.
                foreach (var variable in scanActivity.InputOutputVariables.OutputVariables)
                {
                    if (variable.VariableType.Value == FolderVariableType)
                    {
                        outputVarId = variable.Id;
                        targetFolderTypeId = TaldeRoServiceHelper.GetFolderTypeID(outputVarId, scanActivity.Process, ktaSessionId);
                    }
                    else if (variable.VariableType.Value == DocumentVariableType)
                    {
                        outputVarId = variable.Id;
                        targetDocumentTypeId = TaldeRoServiceHelper.GetDocumentTypeID(outputVarId, scanActivity.Process, ktaSessionId);
                    }
                }

                // Joined as count, colon, node, so an embedded process count of 2 and node ID "N7"
                // give "2:N7". The same string goes to the error check and into the MetaData
                // field.
                string embeddedNodeId = scanActivity.Identity.EmbeddedProcessCount + ":" + scanActivity.Identity.NodeId;
                // Runs before any field is appended, so if it throws, the caller's field list is
                // left unchanged.
                TaldeRoServiceHelper.CheckErrorConditions(targetFolderId, targetDocumentId, targetFolderTypeId, targetDocumentTypeId, ktaSessionId, buttonId, embeddedNodeId);
                string eventName = TaldeRoServiceHelper.GetEventName(ktaSessionId, buttonId, scanActivity.Identity.EmbeddedProcessCount, scanActivity.Identity.NodeId);

                // AddHiddenField skips null values, so a folder or document ID that was not found
                // leaves its field out instead of adding an empty entry.
                AddHiddenField(responseIndexFields, "AfterScanEvent", "AfterScanEvent", eventName, eventName);
                AddHiddenField(responseIndexFields, "Internal::TargetFolderId", "Internal::TargetFolderId", targetFolderId, "TargetFolderId");
                AddHiddenField(responseIndexFields, "Internal::TargetDocId", "Internal::TargetDocId", targetDocumentId, "TargetDocId");
                AddHiddenField(responseIndexFields, "Internal::NewFolderId", "Internal::NewFolderId", targetFolderTypeId, "NewFolderId");
                AddHiddenField(responseIndexFields, "Internal::NewDocId", "Internal::NewDocId", targetDocumentTypeId, "NewDocId");
                AddHiddenField(responseIndexFields, "Internal::OutputVar", "Internal::OutputVar", outputVarId, "OutputVar");
                AddHiddenField(responseIndexFields, "Internal:ScanHistoryTitle", "ScanHistoryTitle", requestButton.DisplayName, "ScanHistoryTitle");
                AddHiddenField(responseIndexFields, "Internal:MetaData", "MetaData", embeddedNodeId, "MetaData");
            }
        }

        /// <summary>
        /// Appends a string field that is hidden on the thin client, MFP, mobile and summary views.
        /// Nothing is added when value is null; an empty string is still added.
        /// </summary>
        private void AddHiddenField(List<AdminDestinationField> fields, string name, string displayName, string value, string displayValue)
        {
            if (value != null)
            {
                fields.Add(new AdminDestinationField
                {
                    Name = name,
                    DisplayName = displayName,
                    IsVisibleInThinClient = false,
                    IsVisibleOnMfp = false,
                    IsVisibleOnMobile = false,
                    IsVisibleOnSummary = false,
                    Value = new AdminDestinationFieldValue(value, displayValue),
                    FieldType = AdminDestinationFieldType.StringDataType
                });
            }
        }

        /// <summary>
        /// Copies the display text of the first suggestion whose Value equals the field's current
        /// value. For example, a current value "2" with suggestions ("1","One") and ("2","Two")
        /// gets DisplayValue "Two". A null field or an empty suggestion list leaves it untouched,
        /// and so does a value with no match.
        /// </summary>
        private static void UpdateFieldDisplayValue(DestinationField field)
        {
            if (field != null && field.SuggestedValues != null && field.SuggestedValues.Count > 0)
            {
                foreach (var fieldValue in field.SuggestedValues)
                {
                    if (String.Equals(fieldValue.Value, field.Value.Value))
                    {
                        field.Value.DisplayValue = fieldValue.DisplayValue;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// To get filed on addEdit destination value update. Needs special parameters.
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="runtimeFields"></param>
        /// <param name="currentField"></param>
        /// <returns></returns>
        public static ICollection<DestinationField> GetRuntimeFields(IDestination2 destination, ICollection<DestinationField> runtimeFields, DestinationField currentField)
        {
            // Display values of all runtime fields and of the current field are refreshed first,
            // so the destination's recomputation sees display text that matches the chosen values.
            // A null runtime list is passed through as is.
            if (runtimeFields != null)
            {
                foreach (var runtimeField in runtimeFields)
                {
                    UpdateFieldDisplayValue(runtimeField);
                }
            }

            UpdateFieldDisplayValue(currentField);

            return destination.GetRuntimeFields(runtimeFields, currentField);
        }

        /// <summary>
        /// retrieve field with macros expanded
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="runtimeFields"></param>
        /// <param name="currentField"></param>
        /// <param name="isRuntime"></param>
        /// <param name="transactionID"></param>
        /// <param name="sessionID"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        private static ICollection<DestinationField> GetRuntimeFields(IDestination2 destination, ICollection<DestinationField> runtimeFields, DestinationField currentField, bool isRuntime, string transactionID, string sessionID, string deviceId = "")
        {

            // expand the metadata macro of field in Device level first.
            if (!string.IsNullOrWhiteSpace(deviceId))
            {
                // Device metadata mapping runs first and edits the runtime fields in place, so
                // file macro expansion and the destination both work on mapped values.
                ExpandMetadataFieldMacro(runtimeFields, deviceId);
            }

            // The expanded values depend on what is passed here, so it is important
            // to add to this dictionary if we add to the macroslist in DestinationBase, etc...
            Dictionary<string, String> macroSettings = GetMacroExpandSettings();

            // get current user for version of GetRuntimeFields, expand macros for current document mentality in generic file dest
            UserSession currentSession = null;
            // GetSession fills currentSession by ref. When no session is found it stays null and
            // the two user macros are left out of the settings.
            DestinationCredentials.GetSession(sessionID, ref currentSession);
            if (currentSession != null)
            {
                // Add would throw on a repeated key. GetMacroExpandSettings returns a new
                // dictionary without these keys on every call, so each key is added once.
                macroSettings.Add("CurrentUserID", currentSession.UserID);
                macroSettings.Add("CurrentUserName", currentSession.Name);
            }
            // File-system macro expansion only runs outside TaldeRo. It happens before the
            // destination recomputes fields, so that step sees expanded values.
            if (!DordalixEnvironment.IsTaldeRo)
            {
                ExpandFileDestinationMacros(destination, runtimeFields, isRuntime, macroSettings);
            }

            // The public overload refreshes display values and asks the destination for its
            // recomputed list. The second macro pass below works on that returned list, not on the
            // input.
            var fields = GetRuntimeFields(destination, runtimeFields, currentField);

            ExpandFieldMacros(destination, fields, sessionID, deviceId, isRuntime, transactionID);
            return fields;
        }

        /// <summary>
        /// Expand macros of the generic file destination fields at runtime
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="runtimeFields"></param>
        /// <param name="isRuntime"></param>
        /// <param name="macroSettings"></param>
        private static void ExpandFileDestinationMacros(IDestination2 destination, ICollection<DestinationField> runtimeFields, bool isRuntime, Dictionary<string, String> macroSettings)
        {
            // Runs only at runtime and only for FileSystemDestination. Admin-time calls and other
            // destination types skip it, and their macros are handled by ExpandFieldMacros
            // afterwards.
            if (isRuntime && destination is FileSystemDestination)
            {
                var fileDestination = (FileSystemDestination)destination;
                fileDestination.ExpandFieldMacros(runtimeFields, DordalixSession.CurrentSession, macroSettings);
            }
        }

        /// <summary>
        /// expand the metadata macro of field
        /// </summary>
        /// <param name="fields">fields need to expand the metadata macro values</param>
        /// <param name="deviceId">deviceid information for mappings</param>
        /// <returns>returns all the fields with metadata macro expanded</returns>
        internal static ICollection<DestinationField> ExpandMetadataFieldMacro(ICollection<DestinationField> fields, string deviceId)
        {
            // Asks a new DeviceService for the device profile and deserialises its profile options
            // XML. If custom metadata fields are defined, both DefaultValue and Value, in value
            // and display text, are mapped through CustomMetadataHelper. With no profile or no
            // custom metadata the fields come back unchanged.
            var deviceinfo = new ClientDevice { DeviceID = deviceId };
            var request = new DeviceConfigurationRequest { DeviceInfo = deviceinfo };
            var deviceService = new DeviceService();
            var profile = deviceService.GetDeviceProfile(request);
            var profileOptionsXml = profile != null ? XmlSerializerUtil.FromXmlDataContract<ProfileOptionsXml>(profile.ProfileOptionsXml) : null;
            var customMetadataFields = profileOptionsXml != null ? profileOptionsXml.CustomMetadataFields : null;
            if (customMetadataFields != null)
            {
                CustomMetadataHelper customMetadataHelper = new CustomMetadataHelper();

                // Strings that are null or only whitespace are not passed to the mapper and keep
                // their old content. A field with a null DefaultValue or Value skips that part.
                foreach (var field in fields)
                {
                    if (field.DefaultValue != null)
                    {
                        if (!string.IsNullOrWhiteSpace(field.DefaultValue.Value))
                        {
                            field.DefaultValue.Value = customMetadataHelper.MappingValues(field.DefaultValue.Value, customMetadataFields);
                        }
                        if (!string.IsNullOrWhiteSpace(field.DefaultValue.DisplayValue))
                        {
                            field.DefaultValue.DisplayValue = customMetadataHelper.MappingValues(field.DefaultValue.DisplayValue, customMetadataFields);
                        }
                    }
                    if (field.Value != null)
                    {
                        if (!string.IsNullOrWhiteSpace(field.Value.Value))
                        {
                            field.Value.Value = customMetadataHelper.MappingValues(field.Value.Value, customMetadataFields);
                        }
                        if (!string.IsNullOrWhiteSpace(field.Value.DisplayValue))
                        {
                            field.Value.DisplayValue = customMetadataHelper.MappingValues(field.Value.DisplayValue, customMetadataFields);
                        }
                    }
                }
            }
            // Returns the same collection it was given; the mapping is written into the existing
            // field objects.
            return fields;
        }

        /// <summary>
        /// Decides whether scan-setting fields are shown. The result is true only when a device
        /// with this unique ID exists and its upper-cased vendor equals one of two fixed names or
        /// contains a third. A null ID, an unknown device or a null vendor gives false.
        /// </summary>
        private bool ScannerNeedsScanOverrideUI(string deviceID)
        {
            if (deviceID != null)
            {
                IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                Device device = deviceDao.GetDeviceByUniqueID(deviceID);
                if (device != null && device.Vendor != null)
                {
                    // Upper-casing first makes the comparison ignore case, so a vendor stored in
                    // lower or mixed case still matches the fixed upper-case names.
                    string deviceVendor = device.Vendor.ToUpper();
                    if (deviceVendor == "BRIVOTIX" || deviceVendor.Contains("KYOCERA") || deviceVendor == "FUJITSU")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Remove KC destinations
        /// </summary>
        /// <param name="context"></param>
        /// <param name="shortcuts"></param>
        /// <param name="destinations"></param>
        internal static void FilterKCDestinations(DordalixDestinationContext context, IList<Shortcut> shortcuts, IList<Destination> destinations)
        {
            // Does nothing unless Capture is installed. Otherwise a GaltarixCaptureDestination
            // built for the context filters the destination list and the shortcut list that it is
            // handed.
            if (CaptureEnvironment.IsCaptureInstalled)
            {
                GaltarixCaptureDestination galtarixCaptureDestination = new GaltarixCaptureDestination(context);
                galtarixCaptureDestination.FilterDestinations(destinations);
                galtarixCaptureDestination.FilterShortcuts(shortcuts);
            }
        }

        public Tuple<ICollection<DestinationField>, bool> GetButtonConfigurationFields(ClientButton button, string userID, string sessionID, AdminDestinationField currentAdminField, bool isRuntime, string deviceID, int destinationContext = 2, string transactionID = null, ICollection<AdminDestinationField> incomingFields = null)
        {
            // The shortcut may be null for a plain destination button. The destination is required
            // below, because its UniqueTypeName picks the implementation from the coordinator.
            var shortcut = DestinationServiceHelper.GetShortcut(button);
            var destination = DestinationServiceHelper.GetDestination(button);

            // Settings are resolved once, with the shortcut-over-destination inheritance rules,
            // and reused by the settings filters near the end of the method.
            var scanAndExportSettingsXml = GetScanAndExportSettingsXml(destination, shortcut, DordalixThreadCultureSwitch.Current.SupportedCulture);

            var scanSettings = scanAndExportSettingsXml.Item1;
            var exportSettings = scanAndExportSettingsXml.Item2;
            // The destination's stored options supply the connection field definitions used in
            // Connect and the credential options read by the cache lookup.
            var adminDestinationOptionsXml = AdminDestinationHelper.Instance.ConvertOptions(destination);
            var adminDestinationField = AdminDestinationFieldHelper.Instance.Convert(adminDestinationOptionsXml.Fields);

            var destinationCoordinator = new DestinationCoordinator();
            // ButtonContext 1 marks a shortcut button. The context carries the runtime flag, user,
            // session and device into the destination instance.
            var dordalixDestinationContext = new DordalixDestinationContext
            {
                IsRuntime = isRuntime,
                IsShortcut = button.ButtonContext == 1,
                Context = destinationContext,
                UserID = userID,
                SessionID = sessionID,
                DeviceID = deviceID,
            };

            bool validateOnSubmission = false;
            // For a shortcut, when the caller sent no fields, the shortcut's stored fields become
            // the starting list and its validation-script flag is taken. When fields are supplied,
            // validateOnSubmission stays false until the destination sets it.
            if (shortcut != null)
            {
                if (incomingFields == null || incomingFields.Count == 0) //if there are incoming project folder fields, we shouldn't override them
                {
                    AdminShortcutOptionsXml adminShortcutOptionsXml = AdminShortcutHelper.Instance.ConvertOptions(shortcut);
                    incomingFields = AdminDestinationFieldHelper.Instance.Convert(adminShortcutOptionsXml.Fields);
                    validateOnSubmission = adminShortcutOptionsXml.HasValidationScript;
                }
            }

            // This working list is what every later step edits, replaces or returns.
            ICollection<DestinationField> fields = AdminDestinationFieldHelper.Instance.Convert(incomingFields);
            // On a local client no destination is instantiated or connected. Fields are only
            // localised and passed through the export filter, and the shortcut's validation flag
            // is returned unchanged.
            if (DordalixEnvironment.IsLocalClient)
            {
                Logger.Debug("Localizing Destination Fields in " + DordalixThreadCultureSwitch.Current.SupportedCulture.Name);
                destinationCoordinator.AvailableDestinations[destination.UniqueTypeName].LocalizeDestinationFields(fields);
                var t = Tuple.Create(fields, validateOnSubmission);
                t = Tuple.Create(this._exportSettingsFilter.GetRuntimeFields(exportSettings, t.Item1), t.Item2);
                return t;
            }

            // The destination instance is disposed when this block ends, including on the early
            // return for the split-login marker.
            using (var iDestination = destinationCoordinator.AvailableDestinations[destination.UniqueTypeName].InstantiateDestination(dordalixDestinationContext))
                {

                    //field object passed into here sometimes has incomplete information - specifically, manual entry as editable
                    //has been changed since the coordinator object was loaded. Rather than create yet another destination 
                    //type, we switch out the adminDestinationField object for DestinationField object before passing
                    //back the converted results. The user selected value is not passed through.
                    //This is not an attractive solution, but it is the least invasive solution that preserves
                    //the use of AdminDestinationField throughout the rest of the processing. Refactoring needs
                    //to be considered for next release.
                    var incomingDestinationFields = AdminDestinationFieldHelper.Instance.Convert(adminDestinationField);

                    // userName starts as the context user and password as null. GetCache may
                    // replace both by ref, and it reports whether a destination login is in use.
                    var userName = dordalixDestinationContext.UserID;
                    string password = null;
                    var doDestinationLogin = DestinationCredentials.GetCache(sessionID, destination.GlobalID, adminDestinationOptionsXml, fields, ref userName, ref password, deviceID);

                    // Connect receives the destination's stored field definitions and the working
                    // fields with the current values.
                    var destinationConnectResult = iDestination.Connect(userName, password, incomingDestinationFields, fields);
                    if (destinationConnectResult)
                    {
                        // After a successful connect that used a destination login, credential
                        // fields become read-only and the credentials are cached for this session
                        // and device, so later calls reuse them. A failed connect changes nothing
                        // here.
                        if (doDestinationLogin)
                        {
                            DestinationCredentials.MakeCredentialsReadOnly(fields);
                            DestinationCredentials.SetCache(sessionID, destination.GlobalID, userName, password, deviceID);
                        }
                    }


                    // validate current field when choice changed in the name of automation (or if there is not an incoming current field)
                    var adminIndexField = AdminDestinationFieldHelper.Instance.Convert(currentAdminField);

                    // Special case for trigger. This is needed because we need to launch a TA Capture session from the trigger provided by the user
                    // and we need to get the input field to validate. Since TaldeRo is a new destination for device, we take this short cut here.
                    // Ideally we need to have some generic way to handle trigger like TaldeRo.
                    if (DordalixEnvironment.IsTaldeRo)
                    {

                        // Only on the TaldeRo platform: if the device profile lists this
                        // button among its associated forms, a hidden split-login marker field is
                        // added. Form IDs are stored without dashes, and the comparison ignores
                        // case.
                        var device = new ClientDevice { DeviceID = deviceID };
                        var request = new DeviceConfigurationRequest { DeviceInfo = device };
                        var deviceService = new DeviceService();
                        var profile = deviceService.GetDeviceProfile(request);

                        if (profile != null && profile.AssociatedForms != null)
                        {
                            var associatedForms = profile.AssociatedForms;
                            // Removing the dashes first lets a button ID such as "ab-12" match a
                            // stored form ID "AB12".
                            if (associatedForms.FirstOrDefault(a => a.Equals(button.ButtonID.Replace("-", ""), StringComparison.InvariantCultureIgnoreCase)) != null)
                            {
                                var loginPasswordOverrideField = new DestinationField();
                                loginPasswordOverrideField.SetHiddenAndVisibleFields(true, true);
                                loginPasswordOverrideField.Name = "Internal:AllowSplitLoginForGlobalShortcut";
                                fields.Add(loginPasswordOverrideField);
                            }
                        }
                    }

                    // Produces the recomputed, macro-expanded fields from the working list, with
                    // the converted current admin field as the field that changed.
                    var destinationFields = GetRuntimeFields(iDestination, fields, adminIndexField, isRuntime, transactionID, sessionID, deviceID);
                    // When the marker field survives recomputation, the list is returned with the
                    // validation flag forced to true. Credential defaults, settings fields and
                    // default-value filling are all skipped.
                    if (DordalixEnvironment.IsTaldeRo && destinationFields != null)
                    {
                        var splitLoginPasswordField = DestinationBase.GetAllowSplitLoginPasswordField(destinationFields);
                        if (splitLoginPasswordField != null)
                        {
                            var t = Tuple.Create(destinationFields, true);
                            return t;
                        }
                    }
                    // The flag is read after the destination has computed fields, so it reflects
                    // the instance's state at that point.
                    bool doDestinationDestValidation = iDestination.ValidateOnSubmission;
                    var tuple = Tuple.Create(destinationFields, doDestinationDestValidation);

                    // Default credentials are applied before the credentials-only check, which
                    // decides whether settings fields are added to the form at all.
                    DestinationCredentials.SetDefaultCredentials(tuple.Item1);

                    // Settings fields are added only when the form holds more than credential
                    // fields. Scan fields additionally need a scanner that passes
                    // ScannerNeedsScanOverrideUI; export fields always go through their filter.
                    if (!DestinationCredentials.FieldsAreCredentialsOnly(tuple.Item1))
                    {
                        if (ScannerNeedsScanOverrideUI(deviceID))
                        {
                            tuple = Tuple.Create(_scanSettingsFilter.GetRuntimeFields(scanSettings, tuple.Item1), tuple.Item2);
                        }

                        tuple = Tuple.Create(_exportSettingsFilter.GetRuntimeFields(exportSettings, tuple.Item1), tuple.Item2);
                    }

                    //force to latest culture to avoid change current culture all over by using member function in the function
                    using (DordalixThreadCultureSwitch.PushInvariantCulture())
                    {
                        // Default values are checked under invariant culture so that dates and
                        // numbers parse the same in every user culture. An invalid default is
                        // cleared with a logged error; a valid default fills an empty current
                        // value, so default "1" with an empty Value gives Value "1".
                        foreach (var field in tuple.Item1)
                        {
                            if (field.DefaultValue != null)
                            {
                                if (!field.DataType.IsValid(field.DefaultValue.Value))
                                {
                                    Logger.Error("Invalid default value for field '{0}' = '{1}'.", field.DisplayName, field.DefaultValue.Value);
                                    field.DefaultValue.Value = null;
                                    field.DefaultValue.DisplayValue = null;
                                }
                                else if (string.IsNullOrEmpty(field.Value.Value) && !string.IsNullOrEmpty(field.DefaultValue.Value))
                                {
                                    field.Value.Value = field.DefaultValue.Value;
                                    field.Value.DisplayValue = field.DefaultValue.DisplayValue;
                                }
                            }
                        }
                    }

                    return tuple;
            }
        }

        /// <summary>
        /// Place the Scan Setting and Export Setting items at the bottom in their respective order
        /// </summary>
        /// <param name="indexFields"></param>
        /// <returns></returns>
        private ICollection<DestinationField> RegroupIndexFields(ICollection<DestinationField> indexFields)
        {
            // Three passes keep the relative order within each group: ordinary and credential
            // fields first, then every ScanSetting: field, then every ExportSetting: field. For
            // example, [ExportSetting:A, F1, ScanSetting:B, F2] becomes [F1, F2, ScanSetting:B,
            // ExportSetting:A].
            var regroupedFields = new List<DestinationField>();
            // Add all the normal index fields and the username and password fields.
            foreach (var field in indexFields)
            {
                if (!field.Name.StartsWith("ExportSetting:") && !field.Name.StartsWith("ScanSetting:"))
                {
                    regroupedFields.Add(field);
                }
            }
            foreach (var field in indexFields)
            {
                if (field.Name.StartsWith("ScanSetting:"))
                {
                    regroupedFields.Add(field);
                }
            }
            foreach (var field in indexFields)
            {
                if (field.Name.StartsWith("ExportSetting:"))
                {
                    regroupedFields.Add(field);
                }
            }

            return regroupedFields;
        }

        /// <summary>
        /// Get the button configuration after a value of the form has changed.
        /// </summary>
        /// <param name="request">A request containing information about the form change.</param>
        /// <returns>A Button Configuration containing the information of what the new button configuration looks like.</returns>
        public ButtonConfigurationResponse GetButtonConfigurationOnValueChange(ButtonOnValueChangeRequest request)
        {
            // Every step below runs under the request's locale, so validation messages and
            // localised settings use the caller's language.
            using (DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                ICollection<DestinationField> fields = AdminDestinationFieldHelper.Instance.Convert(request.Fields); //convert main request fields to kfsfields

                var doDestinationValidation = false;
                bool wasScript = false;
                bool splitLoginFound = false;
                var response = new ButtonConfigurationResponse();

                // Drops any error field left from an earlier round before processing. The result
                // is a new list, so later edits to its membership do not touch the converted
                // request list.
                fields = fields.Where(a => !a.Name.StartsWith(DordalixValidationerror)).ToList();


                try
                {
                    // Settings are read inside the try block. If this throws a DORDALIX exception,
                    // the empty response created above is the one that receives the error details
                    // and is returned.
                    var settings = GetScanAndExportSettings(request.Button, DordalixThreadCultureSwitch.Current.SupportedCulture);
                    response = new ButtonConfigurationResponse
                    {
                        ScanSettings = settings.Item1,
                        ExportSettings = settings.Item2
                    };

                    // The local client path contacts no destination. Scan fields are added for a
                    // scanner that needs them unless the form is credentials-only, export fields
                    // always go through their filter, and the list is regrouped only when one of
                    // those filters was applied with override or scan fields.
                    if (DordalixEnvironment.IsLocalClient)
                    {
                        Logger.Debug("Adding scan setting fields back, during value change.");
                        var filterResponse = false;
                        if (!DestinationCredentials.FieldsAreCredentialsOnly(fields) && ScannerNeedsScanOverrideUI(request.DeviceID))
                        {
                            var userScanSettings = AdminScanSettingHelper.Instance.Convert(settings.Item1);
                            fields = this._scanSettingsFilter.GetRuntimeFields(userScanSettings, fields);
                            filterResponse = true;
                        }
                        var userExportSettings = AdminExportSettingHelper.Instance.Convert(response.ExportSettings);
                        if (response.ExportSettings.UserOverrideEnabled)
                        {
                            filterResponse = true;
                        }
                        fields = this._exportSettingsFilter.GetRuntimeFields(userExportSettings, fields);

                        if (filterResponse)
                        {
                            fields = RegroupIndexFields(fields);
                        }
                    }
                    else
                    {
                        // GetDestination connects using the request fields and may lock or clear
                        // the credential fields in place. The returned instance is disposed at the
                        // end of this block.
                        using (var iDestination = GetDestination(request, fields))
                        {
                            // Settings fields are pulled out before the destination sees the list:
                            // export fields first, then scan fields from what remains, so
                            // NonScanSettings holds only the destination's own fields.
                            var exportCachedFields = this._exportSettingsFilter.CacheFields(fields);
                            var scanCachedFields = this._scanSettingsFilter.CacheFields(exportCachedFields.NonExportSettings);

                            doDestinationValidation = iDestination.ValidateOnSubmission;
                            // Recomputed runtime fields replace the list. The request's initiating
                            // field is the current field, and the cached remainder is the input.
                            fields = GetRuntimeFields(iDestination, scanCachedFields.NonScanSettings, AdminDestinationFieldHelper.Instance.Convert(request.InitiatingField), true, request.TransactionID, request.SessionID, request.DeviceID);

                            if (DordalixEnvironment.IsTaldeRo && fields != null)
                            {
                                var splitLoginPasswordField = DestinationBase.GetAllowSplitLoginPasswordField(fields);
                                if (splitLoginPasswordField != null)
                                {
                                    splitLoginFound = true;
                                    // An invalid marker means login is still pending. The response
                                    // is built from the destination fields alone, with no settings
                                    // fields restored and no defaults filled, and
                                    // IsValidationFields is set to false.
                                    if (!splitLoginPasswordField.Value.IsValid)
                                    {
                                        ValidateRuntimeFieldChoiceLists(fields, AdminDestinationFieldHelper.Instance.Convert(request.Fields));

                                        response.ValidateBeforeSubmit = doDestinationValidation;
                                        response.IsValidationFields = false; //this is getButtonConfigurationOnValue from thinclient 
                                        response.Fields = AdminDestinationFieldHelper.Instance.Convert(fields);
                                        response.IsValid = AllFieldsValid(fields);
                                        return response;
                                    }
                                }
                                
                                // With a valid marker the hidden activity fields are added. The
                                // round trip through AdminDestinationField is needed because
                                // AddScanActivityFields works on that type.
                                if (splitLoginFound)
                                {
                                    var dordalixFields = AdminDestinationFieldHelper.Instance.Convert(fields);
                                    // add back TaldeRo activity index field list from TaldeRo destination
                                    AddScanActivityFields(request.Button, dordalixFields);
                                    fields = AdminDestinationFieldHelper.Instance.Convert(dordalixFields);
                                }
                            }

                            // The cached settings fields are put back into the recomputed list,
                            // export fields first and then scan fields.
                            fields = this._exportSettingsFilter.UncacheFields(fields, exportCachedFields);
                            fields = this._scanSettingsFilter.UncacheFields(fields, scanCachedFields);
                            DestinationCredentials.SetDefaultCredentials(fields);

                            // Regrouping is needed when any settings field was cached out, or when
                            // the filters below add or override settings fields.
                            var filterResponse = exportCachedFields.ExportSettings.Count > 0 || scanCachedFields.ScanSettings.Count > 0;

                            if (!DestinationCredentials.FieldsAreCredentialsOnly(fields) && ScannerNeedsScanOverrideUI(request.DeviceID))
                            {
                                var userScanSettings = AdminScanSettingHelper.Instance.Convert(settings.Item1);
                                fields = this._scanSettingsFilter.GetRuntimeFields(userScanSettings, fields);
                                filterResponse = true;
                            }

                            var userExportSettings = AdminExportSettingHelper.Instance.Convert(response.ExportSettings);
                            if (response.ExportSettings.UserOverrideEnabled)
                            {
                                filterResponse = true;
                            }
                            fields = this._exportSettingsFilter.GetRuntimeFields(userExportSettings, fields);

                            // Read again after recomputation, once the destination has seen the
                            // new values. WasScript becomes IsValidationFields in the response.
                            doDestinationValidation = iDestination.ValidateOnSubmission;
                            wasScript = iDestination.WasScript;
                            if (filterResponse)
                            {
                                fields = RegroupIndexFields(fields);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    //we only want to catch DORDALIX exceptions and TA exceptions.
                    if (e is DORDALIXException || e is DORDALIXBaseException)
                    {
                        // The error is placed on the initiating field, or else on the last field
                        // visible on the requesting device, or else on a new read-only error
                        // field. A TaldeRoException also copies its code, key and message to the
                        // response. Every other exception type is rethrown unchanged.
                        fields = SetExceptionOnField(e, fields, request);
                        var ktaException = e as TaldeRoException;

                        if (ktaException != null)
                        {
                            response.ErrorCode = ktaException.ErrorCode;
                            response.ErrorKey = ktaException.ErrorKey;
                            response.ErrorMessage = ktaException.Message;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }

                using (DordalixThreadCultureSwitch.PushInvariantCulture())
                {
                    // Unlike the first-load path, a missing Value object is created, and only a
                    // null value is filled from the default. An empty string left by the user is
                    // kept.
                    foreach (var field in fields)
                    {
                        if (field.DefaultValue != null)
                        {
                            if (!field.DataType.IsValid(field.DefaultValue.Value))
                            {
                                Logger.Error("Invalid default value for field '{0}' = '{1}'.", field.DisplayName, field.DefaultValue.Value);
                                field.DefaultValue.Value = null;
                                field.DefaultValue.DisplayValue = null;
                            }
                            else if (field.Value == null || field.Value.Value == null)
                            {
                                if (field.DefaultValue != null && field.DefaultValue.Value != null)
                                {
                                    if (field.Value == null)
                                    {
                                        field.Value = new DestinationFieldValue();
                                    }
                                    field.Value.Value = field.DefaultValue.Value;
                                    field.Value.DisplayValue = field.DefaultValue.DisplayValue;
                                }
                            }
                        }
                    }
                }

                // Request fields supply the replacement when a destination value falls outside its
                // choice list. TryGetRequestValue takes the request field's value by name without
                // checking it against the suggestions.
                ValidateRuntimeFieldChoiceLists(fields, AdminDestinationFieldHelper.Instance.Convert(request.Fields));

                response.ValidateBeforeSubmit = doDestinationValidation;
                // WasScript stays false on the local client path and when an exception was
                // handled, so IsValidationFields is false in those cases.
                response.IsValidationFields = wasScript;
                response.Fields = AdminDestinationFieldHelper.Instance.Convert(fields);
                response.IsValid = AllFieldsValid(fields);


                return response;
            }

        }

        /// <summary>
        /// Validation that happens right before submit, with all fields.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ButtonConfigurationResponse ValidateBeforeSubmit(ButtonOnValueChangeRequest request)
        {
            // Validates the whole form before submit. The destination's submit validation runs on
            // the non-settings fields, the settings filters validate the settings fields, and then
            // choice lists, data types and validity on the requesting device type are checked.
            using (DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                var response = new ButtonConfigurationResponse();

                ICollection<DestinationField> fields = AdminDestinationFieldHelper.Instance.Convert(request.Fields);
                var doDestinationValidation = false;

                fields = fields.Where(a => !a.Name.StartsWith(DordalixValidationerror)).ToList();

                try
                {
                    var settings = GetScanAndExportSettings(request.Button, DordalixThreadCultureSwitch.Current.SupportedCulture);
                    response = new ButtonConfigurationResponse
                    {
                        ScanSettings = settings.Item1,
                        ExportSettings = settings.Item2
                    };
                    // On a local client only settings fields are validated, and only when export
                    // or scan user override is on. Otherwise the fields go unchanged to the checks
                    // after the try block.
                    if (DordalixEnvironment.IsLocalClient)
                    {
                        if (response.ExportSettings.UserOverrideEnabled || ScanSettingsUserOverride.IsUserOverride(response.ScanSettings))
                        {
                            Logger.Debug("Adding scan setting fields back.");

                            var expFields = this._exportSettingsFilter.CacheFields(fields);
                            var scanFields = this._scanSettingsFilter.CacheFields(expFields.NonExportSettings);

                            fields = this._exportSettingsFilter.UncacheFields(fields, expFields);
                            fields = this._scanSettingsFilter.UncacheFields(fields, scanFields);

                            // Each override that is on forces ValidateBeforeSubmit to true in the
                            // response, even when the destination reported false.
                            fields = this._exportSettingsFilter.ValidateOnSubmission(fields);
                            doDestinationValidation = doDestinationValidation || response.ExportSettings.UserOverrideEnabled;

                            fields = this._scanSettingsFilter.ValidateOnSubmission(fields);
                            doDestinationValidation = doDestinationValidation || ScanSettingsUserOverride.IsUserOverride(response.ScanSettings);


                            fields = RegroupIndexFields(fields);
                        }
                    }
                    else
                    {
                        using (var iDestination = GetDestination(request, fields))
                        {

                            // Macros are expanded on the submitted fields first, including
                            // page-level barcodes when a transaction ID is given, so the
                            // destination validates expanded values.
                            ExpandFieldMacros(iDestination, fields, request.SessionID, request.DeviceID, true, request.TransactionID); // expand the macros in validateBeforSubmit

                            // Without any user override the destination validates every field,
                            // including any settings fields. With an override, settings fields are
                            // cached out, the destination validates the rest, and the filters
                            // validate the restored settings fields.
                            if (!response.ExportSettings.UserOverrideEnabled && !ScanSettingsUserOverride.IsUserOverride(response.ScanSettings))
                            {
                                fields = iDestination.DoValidateOnSubmission(fields);
                                doDestinationValidation = iDestination.ValidateOnSubmission;

                                if (DordalixEnvironment.IsTaldeRo && fields != null)
                                {
                                    var splitLoginPasswordField = DestinationBase.GetAllowSplitLoginPasswordField(fields);
                                    // A marker that is present and invalid returns early with the
                                    // destination-validated fields. Data-type checks, generic
                                    // messages and the device filter below are all skipped.
                                    if (splitLoginPasswordField != null && !splitLoginPasswordField.Value.IsValid)
                                    {
                                        ValidateRuntimeFieldChoiceLists(fields, AdminDestinationFieldHelper.Instance.Convert(request.Fields));

                                        response.ValidateBeforeSubmit = doDestinationValidation;
                                        response.IsValidationFields = false; //this is validateBeforeSubmit from Thin Client 
                                        response.Fields = AdminDestinationFieldHelper.Instance.Convert(fields);
                                        response.IsValid = AllFieldsValid(fields);
                                        return response;
                                    }
                                }
                            }
                            else
                            {
                                var expFields = this._exportSettingsFilter.CacheFields(fields);
                                var scanFields = this._scanSettingsFilter.CacheFields(expFields.NonExportSettings);

                                // Only the destination's own fields reach DoValidateOnSubmission
                                // here. The settings fields wait in expFields and scanFields until
                                // they are restored below.
                                fields = iDestination.DoValidateOnSubmission(scanFields.NonScanSettings);
                                doDestinationValidation = iDestination.ValidateOnSubmission;

                                if (DordalixEnvironment.IsTaldeRo && fields != null)
                                {
                                    var splitLoginPasswordField = DestinationBase.GetAllowSplitLoginPasswordField(fields);
                                    if (splitLoginPasswordField != null && !splitLoginPasswordField.Value.IsValid)
                                    {
                                        ValidateRuntimeFieldChoiceLists(fields, AdminDestinationFieldHelper.Instance.Convert(request.Fields));

                                        response.ValidateBeforeSubmit = doDestinationValidation;
                                        response.IsValidationFields = false; //this is validateBeforeSubmit from Thin Client 
                                        response.Fields = AdminDestinationFieldHelper.Instance.Convert(fields);
                                        response.IsValid = AllFieldsValid(fields);
                                        return response;
                                    }
                                }

                                fields = this._exportSettingsFilter.UncacheFields(fields, expFields);
                                fields = this._scanSettingsFilter.UncacheFields(fields, scanFields);

                                fields = this._exportSettingsFilter.ValidateOnSubmission(fields);
                                doDestinationValidation = doDestinationValidation || response.ExportSettings.UserOverrideEnabled;

                                fields = this._scanSettingsFilter.ValidateOnSubmission(fields);
                                doDestinationValidation = doDestinationValidation || ScanSettingsUserOverride.IsUserOverride(response.ScanSettings);


                                // Regrouping runs only on this override path, so fields validated
                                // by the destination alone keep the order it returned.
                                fields = RegroupIndexFields(fields);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    if (e is DORDALIXException || e is DORDALIXBaseException)
                    {
                        // As in the value-change path, a handled exception becomes an error on one
                        // field, and the checks after the try block still run on that list.
                        fields = SetExceptionOnField(e, fields, request);
                        var ktaException = e as TaldeRoException;

                        if (ktaException != null)
                        {
                            response.ErrorCode = ktaException.ErrorCode;
                            response.ErrorKey = ktaException.ErrorKey;
                            response.ErrorMessage = ktaException.Message;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }

                // Runs after any exception handling, so even an error list has its choice-list
                // fields forced to allowed values.
                ValidateRuntimeFieldChoiceLists(fields, AdminDestinationFieldHelper.Instance.Convert(request.Fields));
                response.ValidateBeforeSubmit = doDestinationValidation;
                //force to latest culture to avoid change current culture all over by using member function in the function
                using (DordalixThreadCultureSwitch.PushInvariantCulture())
                {
                    // Under invariant culture, fields that are valid and non-empty but fail their
                    // data type are marked invalid. Fields that are already invalid are never made
                    // valid.
                    DoDataTypeSchemaValidationOnFields(fields);
                }

                response.Fields = AdminDestinationFieldHelper.Instance.Convert(fields);
                // Runs on the converted response fields, so an invalid field without a message
                // gets the generic invalid-entry text while any specific message is kept.
                SetGenericErrorMsgOnInvalidFields(response.Fields);

                // check only fields visible on the requesting device type
                var requestDeviceType = DeviceType.Thinclient;
                // Defaults to thin client when no device ID is given or the device is unknown.
                // Only fields visible on that device type decide IsValid, so an invalid field
                // hidden there does not block submit.
                if (request.DeviceID != null)
                {
                    IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                    Device device = deviceDao.GetDeviceByUniqueID(request.DeviceID);
                    if (device != null)
                    {
                        requestDeviceType = device.DeviceType;
                    }
                }
                // A device type other than the three tested keeps no fields, and AllFieldsValid on
                // an empty list returns true.
                var filteredFields = fields.Where(f => (requestDeviceType == DeviceType.Thinclient && f.IsVisibleInThinClient)
                    || (requestDeviceType == DeviceType.MFP && f.IsVisibleOnMfp)
                    || (requestDeviceType == DeviceType.Mobile && f.IsVisibleOnMobile)).ToList();

                response.IsValid = AllFieldsValid(filteredFields);

                return response;
            }
        }

        /// <summary>
        /// Expand macros on fields, used by validateBeforeSubmit
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="fields"></param>
        /// <param name="sessionID"></param>
        /// <param name="deviceId"></param>
        /// <param name="isRuntime"></param>
        /// <param name="transactionID"></param>
        private static void ExpandFieldMacros(IDestination2 destination, ICollection<DestinationField> fields, string sessionID, string deviceId, bool isRuntime, string transactionID)
        {
            // Runs only at runtime and only for DestinationBase subclasses. It applies page-level
            // barcodes when a transaction ID exists, builds macro settings with the current user
            // ID and name when the session is found, maps device metadata, and then lets the
            // destination expand its macros.
            if (isRuntime && destination is DestinationBase)
            {
                var destinationBase = destination as DestinationBase;
                if (!String.IsNullOrEmpty(transactionID))
                {
                    var pageLevelBarcodes = destinationBase.GetPageLevelBarcodes(transactionID, fields);
                    destinationBase.PerformPageLevelBarcodes(fields, pageLevelBarcodes);

                }
                var macroSettings = GetMacroExpandSettings();
                // get current user and pass to ExpandFieldMacros
                UserSession currentSession = null;
                DestinationCredentials.GetSession(sessionID, ref currentSession);

                if (currentSession != null)
                {
                    macroSettings.Add("CurrentUserID", currentSession.UserID);
                    macroSettings.Add("CurrentUserName", currentSession.Name);
                }
                // expand the medata macro in the field level
                ExpandMetadataFieldMacro(fields, deviceId);
                
                // Here metadata mapping runs for every device ID, blank ones included, so
                // DeviceService is asked for a profile with whatever ID was given.
                destinationBase.ExpandFieldMacros(fields, DordalixSession.CurrentSession, macroSettings);
            }
        }

        /// <summary>
        /// Marks a field invalid when its non-empty value fails its data-type check. Empty values
        /// and fields that are already invalid are left as they are.
        /// </summary>
        private void DoDataTypeSchemaValidationOnFields(IEnumerable<DestinationField> fields)
        {
            foreach (var field in fields)
            {
                if (field.Value.IsValid && !String.IsNullOrEmpty(field.Value.Value))
                {
                    var valid = field.DataType.IsValid(field.Value.Value);
                    if (!valid)
                    {
                        field.Value.IsValid = false;
                    }
                }
            }
        }

        /// <summary>
        /// For fields that are not manually entered, the value must be in the
        /// list of suggested values. This function ensures this is true.
        /// If this is not true and the field had a valid entry in a user supplied request field, use that;
        /// otherwise, change the current value to the first value in the suggested 
        /// value list.
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="reqFields"></param>
        private static void ValidateRuntimeFieldChoiceLists(IEnumerable<DestinationField> fields, ICollection<DestinationField> reqFields)
        {
            foreach (var field in fields)
            {
                // IndexOf greater than zero needs the marker text after the first character, so
                // "ExportSetting:FIELD_PDF_OCR_LANGUAGE" matches but a name that starts with the
                // marker does not. A value such as "eng,fra" is cut to "eng" before the suggestion
                // check.
                if (field.Name.IndexOf("FIELD_PDF_OCR_LANGUAGE", StringComparison.Ordinal) > 0
                    && field.Value != null && !String.IsNullOrEmpty(field.Value.Value))
                {
                    field.Value.Value = field.Value.Value.Split(',')[0];
                }

                // Only fields without manual entry and with at least one suggestion are forced
                // into their list. Free-entry fields keep any value.
                if (!field.IsManualEntryAllowed && field.SuggestedValues != null && field.SuggestedValues.Count > 0)
                {
                    bool found = false;
                    //Check to make sure value is within suggested values.
                    if (field.Value != null && field.Value.Value != null)
                    {
                        foreach (var suggestedValue in field.SuggestedValues)
                        {
                            // The match is exact and case-sensitive on the value strings. Display
                            // text is not compared.
                            if (field.Value.Value.Equals(suggestedValue.Value))
                            {
                                if (field.Name.IndexOf("FIELD_PDF_OCR_LANGUAGE", StringComparison.Ordinal) > 0)
                                {
                                    // Since the field is hidden, make sure the display value is the suggested value
                                    field.Value.DisplayValue = suggestedValue.DisplayValue;
                                }

                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        //Field value is not within suggested values, use default one.
                        var requestFieldValue = TryGetRequestValue(field, reqFields);

                        // Falls back to the Value of the request field with the same name. If that
                        // is missing or null, the first suggestion becomes the field's Value.
                        field.Value = requestFieldValue ?? field.SuggestedValues[0];
                    }
                }
            }
        }



        /// <summary>
        /// Fields that already carry a specific message keep it. Only invalid fields with an empty
        /// or null message get the generic resource text.
        /// </summary>
        private static void SetGenericErrorMsgOnInvalidFields(List<AdminDestinationField> fields)
        {
            foreach (var field in fields)
            {
                if (!field.Value.IsValid && String.IsNullOrEmpty(field.Value.ValidationErrorMessage))
                {
                    field.Value.ValidationErrorMessage = ServiceResources.ErrorMsgFieldInvalidEntry;
                }
            }
        }

        /// <summary>
        /// Returns the Value of the first request field whose name matches exactly, and that Value
        /// may itself be null. A null request list or no match gives null.
        /// </summary>
        private static DestinationFieldValue TryGetRequestValue(DestinationField field, IEnumerable<DestinationField> reqFields)
        {

            if (reqFields != null)
            {
                foreach (var reqField in reqFields)
                {
                    if (field.Name.Equals(reqField.Name))
                    {
                        return reqField.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// This method checks to see if there is an exception caused by a value change to a field and adds the message the field to show it to the user.
        /// </summary>
        /// <param name="exception">Specific exception that we want to set on a field.</param>
        /// <param name="fields">List of fields for the thin client.</param>
        /// <param name="request">The initial request to attempt to find the field.</param>
        /// <returns>ICollection containing fields for the thin client. This could be the same or modified list depending if an exception occurred.</returns>
        private static ICollection<DestinationField> SetExceptionOnField(Exception exception,
            ICollection<DestinationField> fields, ButtonOnValueChangeRequest request)
        {
            // A null field list is replaced with a new empty list so that an error field can still
            // be added and returned.
            DestinationField field = null;

            if (fields == null)
            {
                fields = new List<DestinationField>();
            }

            if (request.InitiatingField != null)
            {
                // The initiating field is found by exact name. When it is absent from the list,
                // the visibility search below picks the field instead.
                field = fields.Where(a => a.Name == request.InitiatingField.Name).FirstOrDefault();
            }

            if(field==null)
            {
                // With no device ID or an unknown device, only thin-client visibility is required.
                // A known device requires MFP or mobile visibility depending on its IsMobile flag.
                bool inThinClient = true;
                bool onMfp = false;
                bool onMobile = false;
                if (request.DeviceID != null)
                {
                    IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                    Device device = deviceDao.GetDeviceByUniqueID(request.DeviceID);
                    if (device != null)
                    {
                        inThinClient = false;
                        onMfp = !device.IsMobile;
                        onMobile = device.IsMobile;
                    }
                }

                // LastOrDefault picks the bottom-most matching field, so among visible fields A, B
                // and C the message goes on C.
                field = fields
                    .LastOrDefault(a => (!inThinClient || (inThinClient && a.IsVisibleInThinClient))
                        && (!onMfp || (onMfp && a.IsVisibleOnMfp))
                        && (!onMobile || (onMobile && a.IsVisibleOnMobile)));
            }

            if (field == null)
            {
                // Created only when no visible field exists. It is visible everywhere and
                // read-only, and its name lets the next value-change or submit call drop it.
                field = new DestinationField
                {
                    DataType = AdminDestinationFieldType.StringDataType,
                    Name = DordalixValidationerror,
                    DisplayName = ThinClientResources.IndexFieldValidationError,
                    IsReadOnly = true,
                    IsVisibleOnAdminConsole = true,
                    IsVisibleInThinClient = true,
                    IsVisibleOnMfp = true,
                    IsVisibleOnMobile = true,
                };

                fields.Add(field);
            }
            // A field found without a Value object gets an empty one before the message is set.
            if (field.Value == null)
            {
                field.Value = new DestinationFieldValue();
            }
            DestinationBase.SetErrorMessage(field, exception.Message);
            return fields;
        }

        /// <summary>
        /// This method is used for the post on value change.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        private IDestination2 GetDestination(ButtonOnValueChangeRequest request, ICollection<DestinationField> fields)
        {
            // Instantiates and connects the button's destination for value-change and submit
            // calls, with a runtime, value-change context. The caller owns the returned instance
            // and must dispose it.
            var destination = DestinationServiceHelper.GetDestination(request.Button);
            var adminDestinationOptionsXml = AdminDestinationHelper.Instance.ConvertOptions(destination);
            var adminDestinationField = AdminDestinationFieldHelper.Instance.Convert(adminDestinationOptionsXml.Fields);

            var destinationCoordinator = new DestinationCoordinator();
            var dordalixDestinationContext = new DordalixDestinationContext
            {
                IsRuntime = true,
                Context = request.Context,
                UserID = request.UserID,
                SessionID = request.SessionID,
                IsShortcut = request.Button.ButtonContext == 1,
                ValueChangeEvent = true
            };

            var iDestination = destinationCoordinator.AvailableDestinations[destination.UniqueTypeName]
                .InstantiateDestination(dordalixDestinationContext);

            //field object passed into here sometimes has incomplete information - specifically, manual entry as editable
            //has been changed since the coordinator object was loaded. Rather than create yet another destination 
            //type, we switch out the adminDestinationField object for DestinationField object before passing
            //back the converted results. The user selected value is not passed through.
            //This is not an attractive solution, but it is the least invasive solution that preserves
            //the use of AdminDestinationField throughout the rest of the processing. Refactoring needs
            //to be considered for next release.
            var incomingDestinationFields = AdminDestinationFieldHelper.Instance.Convert(adminDestinationField);

            // GetCache may replace the user and password by ref and reports whether a destination
            // login applies.
            var userName = dordalixDestinationContext.UserID;
            string password = "";
            var doDestinationLogin = DestinationCredentials.GetCache(request.SessionID, destination.GlobalID, adminDestinationOptionsXml, fields, ref userName, ref password, request.DeviceID);

            bool destinationConnectResult;
            try
            {
                destinationConnectResult = iDestination.Connect(userName, password, incomingDestinationFields, fields);
            }
            catch
            {
                // If Connect throws, the instance is disposed here before the error is rethrown,
                // because the caller never receives it.
                iDestination.Dispose();
                throw;
            }

            // Success with a destination login locks the credential fields and caches the
            // credentials. Failure clears the credential fields through InvalidCredentialCleanUp,
            // and the unconnected instance is still returned.
            if (destinationConnectResult)
            {
                if (doDestinationLogin)
                {
                    DestinationCredentials.MakeCredentialsReadOnly(fields);
                    DestinationCredentials.SetCache(request.SessionID, destination.GlobalID, userName, password, request.DeviceID);
                }
            }
            else
            {
                DestinationCredentials.InvalidCredentialCleanUp(fields);
            }
            return iDestination;
        }

        public FieldValidationResponse ValidateField(FieldValidationRequest request)
        {
            // Checks one field. An empty optional field is valid. A missing required value fails
            // with the missing-field message. Otherwise the schema type built from the field type
            // and constraints decides, with a date-specific or a general message.
            using (DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                var response = new FieldValidationResponse { ValidationMessage = string.Empty };

                // An optional field holding only spaces counts as empty and is valid without any
                // type check.
                if (!request.Field.IsRequired && string.IsNullOrWhiteSpace(request.Field.Value.Value))
                {
                    response.Valid = true;
                    return response;
                }

                // On TaldeRo, a required string-like field fails only when it is null or
                // empty, so a value of only spaces passes. A required non-string field also fails
                // on whitespace.
                if (request.Field.IsRequired)
                {
                    if ((DordalixEnvironment.IsTaldeRo && IsStringType(request) && string.IsNullOrEmpty(request.Field.Value.Value))
                        || ((!DordalixEnvironment.IsTaldeRo && string.IsNullOrWhiteSpace(request.Field.Value.Value)) || (DordalixEnvironment.IsTaldeRo && !IsStringType(request) && string.IsNullOrWhiteSpace(request.Field.Value.Value))))
                    {
                        response.Valid = false;
                        response.ValidationMessage = ServiceResources.ErrorMsgMissingRequireField;
                        return response;
                    }
                }

                // Under TaldeRo, a required string-like value made of spaces reaches this type
                // check instead of failing as missing.
                var schemaDataType = request.Field.FieldType.GetDestinationSchemaType(request.Field.Constraints);
                response.Valid = schemaDataType.IsValid(request.Field.Value.Value);
                if (!response.Valid)
                {
                    string message;
                    if (schemaDataType is DateDataType)
                    {
                        message = ServiceResources.ErrorMsgFailDateValidation;
                    }
                    else
                    {
                        message = ServiceResources.ErrorMsgFailTypeValidation;
                    }

                    // The field name is the only format argument given to the message.
                    response.ValidationMessage = String.Format(message, request.Field.Name);
                }

                return response;
            }
        }

        /// <summary>
        /// String, email address, phone number, URL and path schema types count as string-like. The
        /// schema type is rebuilt from the field type and constraints on each call.
        /// </summary>
        private bool IsStringType(FieldValidationRequest request)
        {
            var schemaDataType = request.Field.FieldType.GetDestinationSchemaType(request.Field.Constraints);
            return schemaDataType is StringDataType
                || schemaDataType is EmailAddressDataType
                || schemaDataType is PhoneNumberDataType
                || schemaDataType is URLDataType
                || schemaDataType is PathDataType;
        }

        /// <summary>
        /// Fields with a null Value are skipped, and an empty collection counts as valid.
        /// </summary>
        private bool AllFieldsValid(IEnumerable<DestinationField> fields)
        {
            var invalidFields = fields.Where(f=>f.Value!=null && !f.Value.IsValid);
            return !invalidFields.Any();
        }

        /// <summary>
        /// Checks if the device is allowed for groupshortcuts and category
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns>Whether the device is allowed for group shortcuts and category</returns>
        public static bool IsGroupShortcutsOrCategoryAllowedDevices(ClientDevice deviceInfo)
        {

                // The setting is a comma-separated list of manufacturers. A device matches when
                // its model starts with an entry or its vendor equals one, ignoring case, so entry
                // "abc" matches model "ABC 500" or vendor "Abc". A null device never matches.
                var akiGroupShortcutsVendors = SettingsManager.Instance.DordalixSystem.GroupShortcutsOrCategoryAllowedDevices.Split(',');
                return akiGroupShortcutsVendors.Any(deviceManufacturer => deviceInfo != null &&
                    ((deviceInfo.DeviceModel != null && deviceInfo.DeviceModel.ToLower().StartsWith(deviceManufacturer.ToLower())) ||
                    (deviceInfo.DeviceVendor != null && deviceInfo.DeviceVendor.ToLower().Equals(deviceManufacturer.ToLower()))));

        }

        /// <summary>
        /// Builds the device's button list. On TaldeRo it comes from TaldeRo shortcuts
        /// and categories; otherwise from destinations and shortcuts assigned to the user and
        /// groups, filtered by device visibility and Capture. The order is destinations, shortcuts,
        /// the back button, then categories.
        /// </summary>
        public DeviceConfigurationResponse GetButtonsForUser(string userIdentity, IEnumerable<string> groupIdentities, ClientDevice device, IEnumerable<string> categoryPath = null)
        {
            var destinations = new List<Destination>();
            var shortcuts = new List<Shortcut>();
            var categories = new List<Category>();
            var rootCategoryFlag = false;

            if (DordalixEnvironment.IsTaldeRo)
            {
                // The root-category setting is a comma list in which a backslash-comma stands for
                // a literal comma. Those pairs are swapped for a fresh GUID string before
                // splitting and swapped back on lookup, so "/A\,B,/C" yields the paths "/A,B" and
                // "/C".
                var context = SettingsManager.Instance;
                var category = context.DordalixSystem.GetAdvancedSettingsValue("mfp.ricoh.properties", "mfp.root.category");

                var tempString = Guid.NewGuid();
                var guidString = tempString.ToString();
                category = category.Replace(@"\,", guidString);
                var mfpCategoryArray = category.Split(new[] { ",", }, StringSplitOptions.RemoveEmptyEntries);
                // Duplicate entries are removed, and a "/" entry anywhere in the list sets
                // rootCategoryFlag for the back-button logic further down.
                mfpCategoryArray = mfpCategoryArray.Distinct().ToArray();
                foreach (var mfpCategoryString in mfpCategoryArray)
                {
                    if (mfpCategoryString.Equals("/"))
                    {
                        rootCategoryFlag = true;
                        break;
                    }
                }

                // An empty setting, or a device not allowed for categories, turns off category
                // browsing, and only the flat shortcut list is built.
                if (String.IsNullOrEmpty(category))
                {
                    categoryPath = null;
                }

                if (!IsGroupShortcutsOrCategoryAllowedDevices(device))
                {
                    categoryPath = null;
                }

                // A null path gives shortcuts with no category filter. An empty path builds the
                // top view from every configured root. Any other path lists the content of the
                // category it names.
                if (categoryPath == null)
                {
                    AddTaldeRoDestinationsToList(userIdentity, shortcuts, null);
                }
                else if (!categoryPath.Any())
                {
                    // A "/" entry adds the user's top-level categories. Any other entry adds the
                    // shortcuts and subcategories of the category at that path, with paths
                    // starting at its ID in 32-hex-digit form. Unknown paths are skipped.
                    foreach (var mfpPath in mfpCategoryArray)
                    {
                        if (mfpPath.Equals("/")) // for root category case
                        {
                            var tempCategories = new List<Category>();
                            AddTaldeRoCategoriesToList(userIdentity, tempCategories, new string[0]);
                            ClientButtonConverter.CreatePathForCategory(tempCategories, new string[0], new string[0]);
                            categories.AddRange(tempCategories);
                        }
                        else
                        {
                            var rootConfigCategory = GetCategoryByPath(userIdentity, mfpPath.Replace(guidString, @","));
                            if (rootConfigCategory != null)
                            {
                                AddTaldeRoDestinationsToList(userIdentity, shortcuts, new[] { rootConfigCategory.GlobalID.ToString("N"), });
                                var tempCategories = new List<Category>();
                                AddTaldeRoCategoriesToList(userIdentity, tempCategories, new[] { rootConfigCategory.GlobalID.ToString("N"), });
                                ClientButtonConverter.CreatePathForCategory(tempCategories, new[] { rootConfigCategory.GlobalID.ToString("N"), }, new[] { rootConfigCategory.DisplayName });
                                categories.AddRange(tempCategories);
                            }
                        }
                    }
                }
                else
                {
                    // Inside a category, its shortcuts and subcategories are listed, and their
                    // display paths are built from the names of the categories on the path.
                    AddTaldeRoDestinationsToList(userIdentity, shortcuts, categoryPath);
                    AddTaldeRoCategoriesToList(userIdentity, categories, categoryPath);
                    var catIdsInPath = GetCategoriesById(userIdentity, categoryPath);
                    ClientButtonConverter.CreatePathForCategory(categories, categoryPath, catIdsInPath.Select(x => x.DisplayName).ToArray());
                }
                // Scan-activity shortcuts are appended after every other TaldeRo shortcut
                // whichever category branch ran, subject to their own system setting.
                AddKtaScanActtivityShortcutsToList(userIdentity, shortcuts, device);
            }
            else
            {
                // Destinations and shortcuts from the user's groups and from the user are
                // combined, filtered by device-type visibility, and then filtered by the Capture
                // destination when Capture is installed.
                var groupIdList = groupIdentities as IList<string> ?? groupIdentities.ToList();
                IDestinationDAO destinationDao = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
                destinations.AddRange(destinationDao.GetDestinationsAssignedToGroups(groupIdList).Values);
                destinations.AddRange(destinationDao.GetDestinationsAssignedToUser(userIdentity).Values);
                destinations = DeviceService.GetVisibleDestinations(device.DeviceType, destinations);

                IShortcutDAO shortcutDao = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                shortcuts.AddRange(shortcutDao.GetShortcutsAssignedToGroups(groupIdList).Values);
                shortcuts.AddRange(shortcutDao.GetShortcutsAssignedToUser(userIdentity).Values);
                shortcuts = DeviceService.GetVisibleShortcuts(device.DeviceType, shortcuts);

                FilterKCDestinationsForUserIdentity(userIdentity, shortcuts, destinations);
            }
            // Destination buttons come first, then shortcut buttons. On the TaldeRo path the
            // destination list stays empty.
            var response = new DeviceConfigurationResponse
            {
                Buttons = ClientButtonConverter.Convert(destinations),
            };
            response.Buttons.AddRange(ClientButtonConverter.Convert(shortcuts));

            // The back button and the category buttons are added only while category browsing is
            // active. At the top level, an empty path, no back button is added.
            if (categoryPath != null)
            {
                var backPath = categoryPath.ToList();
                if (categoryPath.Count() > 0)
                {
                    // A two-item path without a root "/" entry counts as the root level, so Back
                    // leads to the empty path. Otherwise the last item is dropped, so [a,b,c]
                    // gives the back path [a,b].
                    if (categoryPath.Count() == 2 && !rootCategoryFlag) // root category
                    {
                        backPath = new List<String>(); // no back path at root
                    }
                    else
                    {
                        backPath.RemoveAt(backPath.Count - 1);
                    }

                    // Context 4 with a new random ID each time. DisplayPath holds the names of the
                    // categories on the back path.
                    var backCategory = new ClientButton
                    {
                        DisplayName = ServiceResources.LabelBackShortcut,
                        Path = backPath.ToArray(),
                        ButtonContext = 4,
                        ButtonID = Guid.NewGuid().ToString("N"),
                    };
                    var backCatList = GetCategoriesById(userIdentity, backPath);
                    var displayBackPath = backCatList.Select(x => x.DisplayName).ToList();

                    backCategory.DisplayPath = displayBackPath.ToArray();

                    response.Buttons.Add(backCategory);
                }

                response.Buttons.AddRange(ClientButtonConverter.Convert(categories));
            }
            return response;
        }

        private void AddTaldeRoDestinationsToList(string userIdentity, List<Shortcut> shortcuts, IEnumerable<string> categoryPath)
        {
            // Adds the user's shortcuts for the category path, ordered by name. A null path is
            // passed through to the destination unchanged.
            var ktaDestination = GetTaldeRoDestinationById(userIdentity);
            shortcuts.AddRange(ktaDestination.GetShortcutsForUserOrderByName(categoryPath));
        }

        private void AddKtaScanActtivityShortcutsToList(string userIdentity, List<Shortcut> shortcuts, ClientDevice device)
        {
            // Adds the scan-activity shortcuts for this device only when the system setting
            // enables them.
            if (SettingsManager.Instance.DordalixSystem.EnableScanActivityShortcuts)
            {
                var ktaScanActivityDestination = GetKTAScanActivityDestinationById(userIdentity);
                var ktaScanActTity = ktaScanActivityDestination.GetShortcutsForUserOrderByName(device);
                shortcuts.AddRange(ktaScanActTity);
            }
        }

        private IEnumerable<Category> GetCategoriesByName(string userIdentity, IEnumerable<string> categoryNames)
        {
            var ktaDestination = GetTaldeRoDestinationById(userIdentity);
            return ktaDestination.GetCategoriesByName(categoryNames);
        }
        private Category GetCategoryByPath(string userIdentity, string pathToCategory)
        {
            var ktaDestination = GetTaldeRoDestinationById(userIdentity);
            return ktaDestination.GetCategoryByPath(pathToCategory);
        }
        private IEnumerable<Category> GetCategoriesById(string userIdentity, IEnumerable<string> categoryIds)
        {
            var ktaDestination = GetTaldeRoDestinationById(userIdentity);
            return ktaDestination.GetCategoriesById(categoryIds);
        }
        private void AddTaldeRoCategoriesToList(string userIdentity, List<Category> categories, IEnumerable<string> categoryPath)
        {
            var ktaDestination = GetTaldeRoDestinationById(userIdentity);
            categories.AddRange(ktaDestination.GetCategoriesForUserOrderByName(categoryPath));
        }
        private TaldeRoDestination GetTaldeRoDestinationById(string userIdentity)
        {
            // Every helper above builds a fresh destination whose context holds only the user ID.
            // Nothing is kept between calls.
            var destinationContext = new DordalixDestinationContext { UserID = userIdentity };
            return new TaldeRoDestination(destinationContext);
        }
        private TaldeRoScanActivityDestination GetKTAScanActivityDestinationById(string userIdentity)
        {
            var destinationContext = new DordalixDestinationContext { UserID = userIdentity };
            return new TaldeRoScanActivityDestination(destinationContext);
        }

        public List<SearchListEntry> GetSearchList(List<DestinationField> runtimeFields, string currentFieldName, string lookupType, string searchValue, ClientButton button, string sessionID, string deviceID, string userID = "")
        {
            if (button != null)
            {
                // With a button, the destination is instantiated with a null context and connected
                // using its stored credentials, which cached credentials may replace.
                var destination = DestinationServiceHelper.GetDestination(button);
                var destinationOptions = AdminDestinationHelper.Instance.ConvertOptions(destination);
                var destinationCoordinator = new DestinationCoordinator();

                using (var iDestination = destinationCoordinator.AvailableDestinations[destination.UniqueTypeName].InstantiateDestination(null))
                {
                    // Currently, we get user name from the session, but if credentials are entered as index fields, use those instead.
                    // This can happen when the email server requires authentication.
                    var userName = destinationOptions.UserName;
                    var password = destinationOptions.Password;
                    TryGetCredentialsFromCache(destination, destinationOptions, sessionID, deviceID, ref userName, ref password);

                    var destinationConnectResult = iDestination.Connect(userName, password, destinationOptions.Fields, null);

                    if (destinationConnectResult)
                    {
                        // The terms lookup type gets the runtime fields. Every other type goes to
                        // the email and fax lookup together with the user ID.
                        ILookup lookup = lookupType == "SharePointTerms" ? (ILookup)new SharePointTermsLookup(iDestination, runtimeFields) : new EmailFaxLookup(iDestination, userID);
                        return new List<SearchListEntry>(lookup.PerformLookup(lookupType, currentFieldName, searchValue));
                    }
                }
            }
            // Reached when there is no button or the connect failed. The terms lookup then clears
            // the credential fields and returns an empty list; other types run the email and fax
            // lookup without a destination.
            if (lookupType == "SharePointTerms")
            {
                DestinationCredentials.InvalidCredentialCleanUp(runtimeFields);
                return new List<SearchListEntry>();
            }
            var ldapLookup = new EmailFaxLookup(null, userID);
            return new List<SearchListEntry>(ldapLookup.PerformLookup(lookupType, currentFieldName, searchValue));
        }

        public List<SearchListEntry> GetSearchList(string lookupType, string searchValue, ClientButton button, string sessionID, string deviceID)
        {
            if (button != null)
            {
                // Follows the same flow as the overload above, without runtime fields or a user
                // ID. It always uses the email and fax lookup with an empty current field name.
                var destination = DestinationServiceHelper.GetDestination(button);
                var destinationOptions = AdminDestinationHelper.Instance.ConvertOptions(destination);
                var destinationCoordinator = new DestinationCoordinator();

                using (var iDestination = destinationCoordinator.AvailableDestinations[destination.UniqueTypeName].InstantiateDestination(null))
                {
                    // Currently, we get user name from the session, but if credentials are entered as index fields, use those instead.
                    // This can happen when the email server requires authentication.
                    var userName = destinationOptions.UserName;
                    var password = destinationOptions.Password;
                    TryGetCredentialsFromCache(destination, destinationOptions, sessionID, deviceID, ref userName, ref password);

                    var destinationConnectResult = iDestination.Connect(userName, password, destinationOptions.Fields, null);

                    if (destinationConnectResult)
                    {
                        EmailFaxLookup lookup = new EmailFaxLookup(iDestination, null);
                        return new List<SearchListEntry>(lookup.PerformLookup(lookupType, "", searchValue));
                    }
                }
            }
            EmailFaxLookup ldapLookup = new EmailFaxLookup(null, null);
            return new List<SearchListEntry>(ldapLookup.PerformLookup(lookupType, "", searchValue));
        }

        /// <summary>
        /// Checks if logging in at main screen is allowed. Always allowed.
        /// </summary>
        /// <returns></returns>
        public bool LoginEnabled()
        {
            return true;
        }

        /// <summary>
        /// Pings the application to see if it is still running.
        /// </summary>
        /// <returns></returns>
        public bool Ping()
        {
            return true;
        }

        /// <summary>
        /// Credential priority: the cache for the session ID, then the cache of the device's
        /// current session, then the current DORDALIX session. Any failure falls back to the current
        /// session, so the lookup still runs.
        /// </summary>
        private void TryGetCredentialsFromCache(Destination destination, DestinationOptionsXml destinationOptions, string sessionID, string deviceID, ref string user, ref string password)
        {
            try
            {
                if (!string.IsNullOrEmpty(sessionID))
                {
                    // With a session ID, the cache for that session is tried with an empty field
                    // list and no device ID.
                    DestinationCredentials.GetCache(sessionID, destination.GlobalID, destinationOptions, new List<DestinationField>(), ref user, ref password, null);
                }
                else if (!string.IsNullOrEmpty(deviceID))
                {
                    // The device's current session is found through its device record. A missing
                    // device or session throws, and the catch falls back to the current session
                    // credentials.
                    IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                    Device device = deviceDao.GetDeviceByUniqueID(deviceID);
                    IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                    DeviceSession deviceSession = deviceSessionDao.GetDeviceSessionByDeviceID(device);
                    DestinationCredentials.GetCache(deviceSession.Session.SessionID.ToString(), destination.GlobalID, destinationOptions, new List<DestinationField>() { }, ref user, ref password, deviceID);
                }
                else
                {
                    DordalixSession.GetCurrentSessionCredentialsHelper(ref user, ref password);
                }
            }
            catch (Exception e)
            {
                //don't want an issue like an expired session to cause scan to fail.  Credentials will get validated at gettconfigurationfields anyway
                Logger.Warn(e);
                DordalixSession.GetCurrentSessionCredentialsHelper(ref user, ref password);
            }


        }

        public static ExportPackage CreateExportPackage(Destination destination, Shortcut shortcut, CultureInfo locale)
        {
            // Builds the package passed on for export. Connection data and locale come from the
            // destination's options when those exist, scan and export settings from the
            // inheritance rules, and names, IDs and the save-originals flag from the shortcut when
            // present, else from the destination.
            var package = new ExportPackage();
            if (destination != null && !String.IsNullOrEmpty(destination.Options))
            {
                var destOptions = AdminDestinationHelper.Instance.ConvertOptions(destination);
                package.ExportUserID = destOptions.UserName;
                package.ExportPassword = destOptions.Password;
                package.ConnectionFields = destOptions.Fields;
                package.UniqueTypeID = destination.UniqueTypeName;
                package.Locale = locale.Name;
            }

            if (shortcut != null || destination != null)
            {
                var settings = GetScanAndExportSettingsXml(destination, shortcut, locale);
                package.ScanSettings = settings.Item1;
                package.ExportSettings = settings.Item2;
            }

            // A shortcut wins over the destination argument: its name, its ID, the ID of its own
            // destination and its save-originals flag are used even when a destination is also
            // given.
            if (shortcut != null)
            {
                package.FriendlyDestinationName = shortcut.Name;
                package.ShortcutID = shortcut.GlobalID;
                package.DestinationID = shortcut.Destination.GlobalID;
                package.SaveOriginals = shortcut.ScanSetting.SaveOriginalImagesBeforeProcessing;
            }
            else if (destination != null)
            {
                package.FriendlyDestinationName = destination.Name;
                package.DestinationID = destination.GlobalID;
                package.SaveOriginals = destination.ScanSetting.SaveOriginalImagesBeforeProcessing;
            }
            else
            {
                Logger.Warn("Invalid shortcut/destination for CreateExportPackage. Export and scan settings left NULL");
            }

            // Existing option values win. Only macro keys that are missing are added, so an
            // existing time-zone entry, for example, is not overwritten.
            if (package.PackageOptions == null)
            {
                package.PackageOptions = GetMacroExpandSettings();
            }
            else
            {
                foreach (var option in GetMacroExpandSettings())
                {
                    if (!package.PackageOptions.ContainsKey(option.Key))
                    {
                        package.PackageOptions.Add(option.Key, option.Value);
                    }
                }
            }
            return package;
        }

        #region Private Methods
        /// <summary>
        /// The expanded values depend on what is passed here, so it is important
        /// to add to this dictionary if we add to the macroslist in DestinationBase, etc...
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, String> GetMacroExpandSettings()
        {
            // Returns a new dictionary on every call with the time zone, the
            // ignore-date-time-macro flag and the global-catalog flag as text. Callers may add the
            // user keys because each caller gets its own instance.
            return new Dictionary<string, string>
            {
                {"TimeZoneSettingKey", SettingsManager.Instance.DordalixSystem.DateTimeMacroTimeZone}
                ,{"IgnoreDateTimeMacroSettingKey", SettingsManager.Instance.KC.IsIgnoreDateTimeMacro}
                ,{"LdapGlobalCatalogEnabled", SettingsManager.Instance.DordalixSystem.ConfLdapGlobalCatalogEnabled.ToString() }
            };
        }

        internal static Tuple<ScanSettingsXml, ExportSettingsXml> GetScanAndExportSettingsXml(Destination destination, Shortcut shortcut, CultureInfo currentCulture)
        {
            // Resolution runs under the given culture. The destination's settings are used when
            // there is no shortcut or the parent or the shortcut inherits; otherwise the parent's
            // settings are used, else the shortcut's own. A child whose parent does not inherit
            // uses the parent's settings even when the child's flag is false.
            using (var switcher = SafeThreadCultureSwitch.PushCulture(currentCulture))
            {
                ScanSettingsXml scanSettings;
                if (shortcut == null
                    || (shortcut.ParentShortcut != null && shortcut.ParentShortcut.ScanSetting.InheritFromDestination)
                    || (shortcut.ScanSetting != null && shortcut.ScanSetting.InheritFromDestination))
                {
                    scanSettings = destination.ScanSetting;
                }
                else if (shortcut.ParentShortcut != null)
                {
                    scanSettings = shortcut.ParentShortcut.ScanSetting;
                }
                else
                {
                    scanSettings = shortcut.ScanSetting;
                }

                ExportSettingsXml exportSettings;

                if (shortcut == null
                    || (shortcut.ParentShortcut != null && shortcut.ParentShortcut.ExportSetting.InheritFromDestination)
                    || (shortcut.ExportSetting != null && shortcut.ExportSetting.InheritFromDestination))
                {
                    exportSettings = destination.ExportSetting;
                }
                else
                {
                    exportSettings = shortcut.ParentShortcut != null ? shortcut.ParentShortcut.ExportSetting : shortcut.ExportSetting;
                }

                // Paper-size-related scan settings are updated on the returned object outside
                // TaldeRo; it is not known here whether that object is shared.
                if (!DordalixEnvironment.IsTaldeRo)
                {
                    ScanSettingHelper.UpdatePaperSizeRelatedSettings(scanSettings);
                }

                return Tuple.Create(scanSettings, exportSettings);
            }
        }

        internal static Tuple<ScanSettingsXml, ExportSettingsXml> GetScanAndExportSettingsXml(int buttonContext, string buttonID, CultureInfo currentCulture)
        {
            // Resolves the button's destination and shortcut from the context and the ID, then
            // applies the same inheritance rules as the overload above.
            Destination destination = DestinationServiceHelper.GetDestination(buttonContext, buttonID);
            Shortcut shortcut = DestinationServiceHelper.GetShortcut(buttonContext, buttonID, true);

            return GetScanAndExportSettingsXml(destination, shortcut, currentCulture);

        }

        internal static Tuple<ScanSettingsXml, ExportSettingsXml> GetScanActivityScanAndExportSettingsXml(ClientButton button, CultureInfo currentCulture)
        {
            // For scan-activity buttons the destination is looked up by context with an empty ID,
            // and the shortcut from the whole button.
            Destination destination = DestinationServiceHelper.GetDestination(button.ButtonContext, string.Empty);
            Shortcut shortcut = DestinationServiceHelper.GetShortcut(button);


            return GetScanAndExportSettingsXml(destination, shortcut, currentCulture);

        }

        internal static Tuple<AdminScanSetting, AdminExportSetting> GetScanAndExportSettings(ClientButton button, CultureInfo currentCulture)
        {
            // Context 5 takes the scan-activity lookup, and every other context looks up by
            // context and button ID. Both XML settings are converted to their admin forms.
            var scansetting = button.ButtonContext == 5 ? GetScanActivityScanAndExportSettingsXml(button, currentCulture) : GetScanAndExportSettingsXml(button.ButtonContext, button.ButtonID, currentCulture);

            return Tuple.Create(AdminScanSettingHelper.Instance.Convert(scansetting.Item1), AdminExportSettingHelper.Instance.Convert(scansetting.Item2));
        }

        /// <summary>
        /// Remove KC destinations
        /// </summary>
        /// <param name="userIdentity"></param>
        /// <param name="shortcuts"></param>
        /// <param name="destinations"></param>
        private void FilterKCDestinationsForUserIdentity(string userIdentity, List<Shortcut> shortcuts, List<Destination> destinations)
        {
            if (CaptureEnvironment.IsCaptureInstalled)
            {
                // Builds a context holding only the user ID and delegates. The Capture check is
                // made again inside FilterKCDestinations.
                DordalixDestinationContext context = new DordalixDestinationContext() { UserID = userIdentity };

                FilterKCDestinations(context, shortcuts, destinations);
            }
        }

        #endregion Private Methods

        #endregion //IDestinationService Members
    }
}
