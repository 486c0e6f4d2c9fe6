/*
 * Serves the administration console's settings endpoints. It reads, updates, adds and deletes
 * platform settings, and handles custom icons and setting values stored from uploaded files.
 * GetSettings builds one response from the shared SettingsManager.Instance: filtered generic
 * settings, a custom icon list, general fields whose set depends on DordalixEnvironment.IsTaldeRo,
 * and RightFax fields. UpdateSettings takes those same three lists back and writes them through
 * SettingsManager inside a transaction context. It records an admin audit entry after each write
 * and folds validation failures into ErrorMessage and ErrorCode. DeleteIcon and
 * UploadCustomizationIcon finish by calling GetSettings, so the caller always receives a fresh
 * full settings view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Drawing;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.Request;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Mfp.Discovery;
using Galtarix.DORDALIX.BrivotixRegisterLib;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Services.Contracts.Administrative;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils;

namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    /// <summary>
    /// AdminSettingsService represents the Settings Service to get settings from the platform
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AdminSettingsService : RestHtmlServiceBase, IAdminSettingsService
    {
        /// <summary>
        /// Get settings request is handled by Administrative settings Service to fetch all the current platform settings configured for settings.xml.
        /// URI: "/GetSettings"
        /// Verb: "GET"
        /// </summary>
        public AdminSettingsResponse GetSettings()
        {
            // Read once and reused for every general field below, so all boolean and integer
            // values in one response come from the same SystemSettings object.
            SystemSettings systemSettings = SettingsManager.Instance.DordalixSystem;
            // Projects every stored setting into an AdminSetting. For an encrypted setting with a
            // non-empty value, the Value sent to the client is GetPasswordMask of the stored
            // value, not the value itself. An encrypted setting with an empty or null value is
            // passed through unchanged. IsObscured mirrors the same IsEncrypted test, and
            // UpdateSettings relies on that flag when values come back.
            var settings = from a in SettingsManager.Instance.AllSettings.Values select
                           new AdminSetting
                           {
                               Name = a.Key.Name,
                               Namespace = a.Key.Namespace,

                               Value = (SettingsManager.IsEncrypted(a) && !string.IsNullOrEmpty(a.Value) ? GetPasswordMask(a.Value) : a.Value),
                               Description = a.Description,
                               Category = a.Category,
                               IsObscured = SettingsManager.IsEncrypted(a),
                               //  4.0 customisation changes
                               IsAllowDownload = SettingsManager.isAllowDownLoadable(a),
                               IsAllowUpload = SettingsManager.isAllowUpLoadable(a),
                               IsKtaSupport = SettingsManager.isKtaSupport(a),
                               UploadDialogBodyMessage = SettingsManager.getUploadDialogBodyMessage(a),
                               UploadDialogTitle = SettingsManager.getUploadDialogTitle(a),
                               UploadErrorMessate = SettingsManager.getUploadErrorMessate(a),
                               UploadFileExtendtion = SettingsManager.getUploadFileExtendtion(a),
                               IsPreviewable = SettingsManager.isPreviewable(a)
                           };

            // keep only legacy and custom settings in the settings list
            settings = settings.Where(a => (a.Category == "Legacy" || a.Category == "Custom") && !a.Name.ToUpper().Equals("OriginalImagesOutputDirectory".ToUpper()));
            // Sorts by Category first, so all "Custom" settings come before all "Legacy" ones.
            // Within a category the order is by Namespace, then Name. The query is still deferred
            // here and only runs at the ToList call below.
            settings = settings.OrderBy(a => a.Category).ThenBy(a => a.Namespace).ThenBy(a => a.Name);

            // GeneralSettings starts empty and is filled in a fixed order. A non-TaldeRo build
            // ends with 11 fields: IntegratedWindowsAuthentication, AutoRegistration,
            // AutoRegistrationWithAuthentication, MfpSendConfirmation, BlobStoreType,
            // DataStoreType, PreferIpV6, ScanHistoryRetentionPeriod, ScanHistoryDisplayLimit,
            // OriginalImagesOutputDirectory and apikey. A TaldeRo build ends with 7: the two
            // AutoRegistration fields, MfpSingleSignOnDisabled, MfpSendConfirmation, the two
            // ScanHistory fields and apikey.
            AdminSettingsResponse response = new AdminSettingsResponse
            {
                SettingsList = settings.ToList(),
                Customizations = new AdminCustomizations
                {
                    IconList = GetCustomIconList()
                },
                GeneralSettings = new List<AdminDestinationField>(),
            };

            if (!DordalixEnvironment.IsTaldeRo) // IWA feature is not supported in TaldeRo single-sign-on build
            {
                // Boolean fields carry bool.ToString() output, so the client sees "True" or
                // "False". The Name values here are the keys UpdateSettings later writes back
                // under the "Galtarix.Data" namespace.
                AdminDestinationField integratedAuthField = new AdminDestinationField {
                    Name = "IntegratedWindowsAuthentication",
                    DisplayName = "Integrated Windows Authentication",
                    FieldType = AdminDestinationFieldType.BooleanDataType,
                    Value = new AdminDestinationFieldValue { Value = systemSettings.IsIntegratedWindowsAuthenticationEnabled.ToString() }
                };
                response.GeneralSettings.Add(integratedAuthField);
            }

            // Added in every build, regardless of IsTaldeRo.
            AdminDestinationField automaticMfpRegistration = new AdminDestinationField()
            {
                Name = "AutoRegistration",
                DisplayName = "Enable MFP Self-Registration",
                FieldType = AdminDestinationFieldType.BooleanDataType,
                Value = new AdminDestinationFieldValue { Value = systemSettings.IsAutomaticMfpRegistrationEnabled.ToString() }
            };
            response.GeneralSettings.Add(automaticMfpRegistration);

            AdminDestinationField requireAuthenticationForMfpRegistration = new AdminDestinationField()
            {
                Name = "AutoRegistrationWithAuthentication",
                DisplayName = "Require Authentication for Device Registration",
                FieldType = AdminDestinationFieldType.BooleanDataType,
                Value = new AdminDestinationFieldValue { Value = systemSettings.IsAuthenticationRequiredForMfpRegistrationEnabled.ToString() }
            };
            response.GeneralSettings.Add(requireAuthenticationForMfpRegistration);

            // The only field added solely for TaldeRo builds; every other conditional block in
            // this method is skipped in TaldeRo.
            if (DordalixEnvironment.IsTaldeRo)
            {
                AdminDestinationField mfpSingleSignOnDisabled = new AdminDestinationField
                {
                    Name = "MfpSingleSignOnDisabled",
                    DisplayName = "Disable MFP Single-Sign-On without password",
                    FieldType = AdminDestinationFieldType.BooleanDataType,
                    Value = new AdminDestinationFieldValue { Value = systemSettings.IsMfpSingleSignOnDisabled.ToString() }
                };
                response.GeneralSettings.Add(mfpSingleSignOnDisabled);
            }

            AdminDestinationField sendConfirmation = new AdminDestinationField()
            {
                Name = "MfpSendConfirmation",
                DisplayName = "Display Confirmation Messages",
                FieldType = AdminDestinationFieldType.BooleanDataType,
                Value = new AdminDestinationFieldValue { Value = systemSettings.IsMfpConfirmationMessageEnabled.ToString() }
            };
            response.GeneralSettings.Add(sendConfirmation);

            // These two values come from BlobStoreFactory.IsSecure and SecureDataHelper.IsSecure
            // rather than SystemSettings. They report the storage layer's current encryption
            // state, not a stored flag.
            if (!DordalixEnvironment.IsTaldeRo) // Encryption option is not available in TaldeRo
            {
                AdminDestinationField encryptImageData = new AdminDestinationField()
                {
                    Name = "BlobStoreType",
                    DisplayName = "Encrypt Image Data",
                    FieldType = AdminDestinationFieldType.BooleanDataType,
                    Value = new AdminDestinationFieldValue { Value = BlobStoreFactory.IsSecure.ToString() }
                };
                response.GeneralSettings.Add(encryptImageData);

                AdminDestinationField encryptIndexData = new AdminDestinationField()
                {
                    Name = "DataStoreType",
                    DisplayName = "Encrypt Index Data",
                    FieldType = AdminDestinationFieldType.BooleanDataType,
                    Value = new AdminDestinationFieldValue { Value = SecureDataHelper.IsSecure.ToString() }
                };
                response.GeneralSettings.Add(encryptIndexData);

                AdminDestinationField preferIpV6 = new AdminDestinationField
                {
                    Name = "PreferIpV6",
                    DisplayName = "During discovery, search IPv6 addresses before IPv4",
                    FieldType = AdminDestinationFieldType.BooleanDataType,
                    Value = new AdminDestinationFieldValue {Value = systemSettings.IsPreferIpV6.ToString()}
                };
                response.GeneralSettings.Add(preferIpV6);
            }

            // Integer fields are formatted with the invariant culture, so a value such as 1000
            // reaches the client without locale-specific group separators.
            AdminDestinationField scanHistoryRetentionPeriod = new AdminDestinationField()
            {
                Name = "ScanHistoryRetentionPeriod",
                DisplayName = "Scan History Retention Period",
                FieldType = AdminDestinationFieldType.IntegerDataType,
                Value = new AdminDestinationFieldValue { Value = systemSettings.ScanHistoryRetentionPeriod.ToString(CultureInfo.InvariantCulture)}
            };
            response.GeneralSettings.Add(scanHistoryRetentionPeriod);

            AdminDestinationField scanHistoryDisplayLimit = new AdminDestinationField()
            {
                Name = "ScanHistoryDisplayLimit",
                DisplayName = "Scan History Display Limit",
                FieldType = AdminDestinationFieldType.IntegerDataType,
                Value = new AdminDestinationFieldValue { Value = systemSettings.ScanHistoryDisplayLimit.ToString(CultureInfo.InvariantCulture) }
            };
            response.GeneralSettings.Add(scanHistoryDisplayLimit);

            // RightFax fields go into their own list, separate from GeneralSettings, because
            // UpdateSettings handles that list differently: it writes to "rightfax.properties" and
            // needs a matching password pair.
            response.RightFaxSettings = GetRightFaxSettings(systemSettings);

            // This field is shown here as a path field. It is also why the generic settings list
            // above drops OriginalImagesOutputDirectory, so the setting is not listed twice.
            if (!DordalixEnvironment.IsTaldeRo) // OriginalImagesOutputDirectory is not supported in TaldeRo
            {
                AdminDestinationField originalImagesOut = new AdminDestinationField()
                {
                    Name = "OriginalImagesOutputDirectory",
                    DisplayName = AdminConsoleResources.OriginalImagesOutputDirectory,
                    FieldType = AdminDestinationFieldType.PathDataType,
                    Value = new AdminDestinationFieldValue { Value = systemSettings.OriginalImagesOutputDirectory.ToString() },
                };
                response.GeneralSettings.Add(originalImagesOut);
            }
            // The API key is returned as plain text in a string field and is not marked
            // IsObscured.
            AdminDestinationField apikey = new AdminDestinationField()
            {
                Name = "apikey",
                DisplayName = AdminConsoleResources.ApiKey,
                FieldType = AdminDestinationFieldType.StringDataType,
                Value = new AdminDestinationFieldValue { Value = systemSettings.ApiKey }
            };

            response.GeneralSettings.Add(apikey);


            // Nothing in this method writes settings; each call only reads current state.
            return response;

        }

        /// <summary>
        /// Builds the five RightFax fields in display order. Both password fields carry
        /// GetPasswordMask("") instead of any stored password, so the stored RightFax password is
        /// never sent to the client. UpdateSettings only writes a password when these two fields
        /// come back with equal values.
        /// </summary>
        private IList<AdminDestinationField> GetRightFaxSettings(SystemSettings settings)
        {
            List<AdminDestinationField> rightFaxSettings = new List<AdminDestinationField>();
            AdminDestinationField enableRightFax = new AdminDestinationField()
            {
                Name = "rightfax.isRightFaxIntEnabled",
                DisplayName = "Enable RightFax Integration",
                FieldType = AdminDestinationFieldType.BooleanDataType,
                Value = new AdminDestinationFieldValue { Value = settings.IsRightFaxIntegrationEnabled.ToString() }
            };
            rightFaxSettings.Add(enableRightFax);

            AdminDestinationField serverName = new AdminDestinationField()
            {
                Name = "rightfax.serverName",
                DisplayName = "RightFax Server Name",
                FieldType = AdminDestinationFieldType.StringDataType,
                Value = new AdminDestinationFieldValue { Value = settings.RightFaxServer }
            };
            rightFaxSettings.Add(serverName);

            AdminDestinationField userId = new AdminDestinationField()
            {
                Name = "rightfax.userName",
                DisplayName = "User ID",
                FieldType = AdminDestinationFieldType.StringDataType,
                Value = new AdminDestinationFieldValue { Value = settings.RightFaxLoginUserID }
            };
            rightFaxSettings.Add(userId);

            // The two password entries are identified by name in UpdateSettings. Renaming either
            // one here would make UpdateSettings treat it as an ordinary RightFax setting and
            // write it directly.
            AdminDestinationField password1 = new AdminDestinationField()
            {
                Name = "rightfax.password",
                DisplayName = "Password",
                FieldType = AdminDestinationFieldType.StringDataType,
                Value = new AdminDestinationFieldValue { Value = GetPasswordMask("") },
                IsObscured = true
            };
            rightFaxSettings.Add(password1);

            AdminDestinationField password2 = new AdminDestinationField()
            {
                Name = "rightfax.passwordVerify",
                DisplayName = "Verify Password",
                FieldType = AdminDestinationFieldType.StringDataType,
                Value = new AdminDestinationFieldValue { Value = GetPasswordMask("") },
                IsObscured = true
            };
            rightFaxSettings.Add(password2);

            return rightFaxSettings;
        }
 
        /// <summary>
        /// Query for Icon file and destination icon setting files available.
        /// URI: "/GetIconNames"
        /// Verb: "GET"
        /// </summary>
        public AdminSettingsResponse GetShortcutIconList()
        {
            AdminSettingsResponse response = new AdminSettingsResponse();

            // GetShortcutIconList, GetDestinationIconList and GetCustomIconList differ only in the
            // two boolean arguments passed to Customization.GetIconList: (false, true), (true,
            // false) and (false, false).
            response.Customizations = new AdminCustomizations
            {
                IconList = Customization.GetIconList(false, true).ToArray()
            };

            return response;
        }

        /// <summary>
        /// Query for custom destination icons.
        /// URI: "/GetDestinationIconList"
        /// Verb: "GET"
        /// </summary>
        public AdminSettingsResponse GetDestinationIconList()
        {
            AdminSettingsResponse response = new AdminSettingsResponse();

            response.Customizations = new AdminCustomizations
            {
                IconList = Customization.GetIconList(true, false).ToArray(),
            };

            return response;
        }

        /// <summary>
        /// Static, so GetSettings and any other caller can get the same list without a service
        /// instance; it returns the (false, false) variant of GetIconList.
        /// </summary>
        public static List<string> GetCustomIconList()
        {
            return Customization.GetIconList(false, false);
        }

        /// <summary>
        /// Update service for updating the setting to the system.xml.
        /// This service is used by the platform while modifying the settings.xml file.
        /// </summary>
        public AdminObjectUpdateResponse<AdminSetting> UpdateSettings(AdminSettingsUpdateRequest request)
        {
            // One audit object collects a SettingsUpdate record for each setting actually written
            // in this request.
            IAdminAudit audit = RPReporting.Reporting.CreateAdminAudit();

            // All three request lists are written inside this transaction context. Commit is
            // reached only when no InvalidSettingValueException occurs; validation messages set
            // later in the method do not stop the commit.
            using (ITransactionContext tc = TransactionContextFactory.CreateTransactionContext())
            {
                AdminObjectUpdateResponse<AdminSetting> response = new AdminObjectUpdateResponse<AdminSetting>
                {
                    ErrorMessage = "",
                    ErrorCode = 0
                };

                // Set when any of the four proxy settings in "dordalix.properties" is submitted.
                // It is checked once after the loop, so the information file is regenerated at
                // most once per request.
                bool proxyServerSettingsUpdated = false;

                SettingsManager settingsManager = SettingsManager.Instance;

                // A null AdminObjects list is skipped, not treated as an error, so a request may
                // carry only general or RightFax settings.
                if (request.AdminObjects != null)
                    foreach (AdminSetting adminObject in request.AdminObjects)
                    {
                        // Non-obscured settings are always written. An obscured setting is written
                        // only when its value differs from GetPasswordMask of that same value.
                        // This keeps a submitted value that equals its own mask from overwriting
                        // the stored one.
                        if (!adminObject.IsObscured || adminObject.Value != GetPasswordMask(adminObject.Value))
                        {
                            try
                            {
                                // SettingsManager.Update validates the value. An
                                // InvalidSettingValueException stops the whole request at this
                                // setting.
                                settingsManager.Update(adminObject.Namespace, adminObject.Name, adminObject.Value);
                            }
                            catch (InvalidSettingValueException exc)
                            {
                                // The early return skips tc.Commit, so the transaction context is
                                // disposed without a commit. It also skips every later setting,
                                // the proxy file refresh and the general and RightFax lists.
                                // AdminObject tells the client which setting failed.
                                response.ErrorMessage = exc.Message;
                                response.ErrorCode = -1;
                                response.AdminObject = adminObject;
                                return response;
                            }

                            // save audit record for setting update
                            audit.SettingsUpdate(adminObject.Name);
                        }

                        // This test is outside the write block, so submitting a proxy setting
                        // marks it as updated even when the obscured-value check skipped the
                        // write.
                        if (adminObject.Namespace == "dordalix.properties")
                        {
                            if (adminObject.Name == "ProxyServerProtocol" || adminObject.Name == "ProxyServer" || adminObject.Name == "ProxyServerPort" || adminObject.Name == "ProxyServerSecurePort")
                            {
                                proxyServerSettingsUpdated = true;
                            }

                        }
                    }

                if (proxyServerSettingsUpdated)
                {
                    // Runs after all generic settings are written, so the regenerated information
                    // file sees the new proxy values.
                    settingsManager.DordalixSystem.CreateDORDALIXInformationFile();
                }

                // General fields are all stored under "Galtarix.Data". Unlike the generic list, a
                // failed validation here only sets ErrorMessage and moves on, so a later bad field
                // overwrites an earlier message. Valid fields after a bad one are still saved.
                if (request.GeneralSettings != null)
                    foreach (AdminDestinationField destinationObject in request.GeneralSettings)
                    {
                        if (destinationObject.Name == "ScanHistoryRetentionPeriod")
                        {
                            string ExceptionScanHistoryRetention = AdminConsoleResources.ExceptionScanHistoryRetention;
                            try
                            {
                                // Convert.ToInt32 on a null string gives 0, which passes the check
                                // below. Non-numeric text throws and is reported through the catch
                                // as the same resource message.
                                int scanHistoryRetentionPeriodVal = Convert.ToInt32(destinationObject.Value.Value);
                                // -1 is the lowest accepted value. For example, "-1" and "30" are
                                // saved, while "-2" is rejected without updating.
                                if (scanHistoryRetentionPeriodVal < -1)
                                {
                                    response.ErrorMessage = ExceptionScanHistoryRetention;
                                }
                                else
                                {
                                    settingsManager.Update("Galtarix.Data", destinationObject.Name, destinationObject.Value.Value);
                                    audit.SettingsUpdate(destinationObject.Name);
                                }
                            }
                            catch (Exception)
                            {
                                response.ErrorMessage = ExceptionScanHistoryRetention;
                            }
                        }
                        else if (destinationObject.Name == "ScanHistoryDisplayLimit")
                        {
                            string ExceptionScanHistoryDisplayLimit = AdminConsoleResources.ExceptionScanHistoryDisplayLimit;
                            try
                            {
                                int scanHistoryDisplayLimitVal = Convert.ToInt32(destinationObject.Value.Value);
                                // Accepts only 1 through 50 inclusive. For example, "50" is saved,
                                // while "0" or "51" only sets the error message.
                                if (scanHistoryDisplayLimitVal < 1 || scanHistoryDisplayLimitVal > 50)
                                {
                                    response.ErrorMessage = ExceptionScanHistoryDisplayLimit;
                                }
                                else
                                {
                                    settingsManager.Update("Galtarix.Data", destinationObject.Name, destinationObject.Value.Value);
                                    audit.SettingsUpdate(destinationObject.Name);
                                }
                            }
                            catch (Exception)
                            {
                                response.ErrorMessage = ExceptionScanHistoryDisplayLimit;
                            }

                        }
                        //The api key cannot be null.
                        else if (destinationObject.Name == "apikey")
                        {
                            // Null, empty or whitespace-only keys are rejected, so the stored key
                            // is never cleared through this endpoint.
                            if (string.IsNullOrWhiteSpace(destinationObject.Value.Value))
                            {
                                response.ErrorMessage = AdminConsoleResources.ApiKeyIsNull;
                            }
                            else
                            {
                                settingsManager.Update("Galtarix.Data", destinationObject.Name, destinationObject.Value.Value);
                                audit.SettingsUpdate(destinationObject.Name);
                            }
                        }
                        else
                        {
                            // Any other general field name is written as submitted, with no type
                            // or range check here. That includes the boolean fields,
                            // BlobStoreType, DataStoreType and OriginalImagesOutputDirectory.
                            // Validation is left to SettingsManager.Update.
                            settingsManager.Update("Galtarix.Data", destinationObject.Name, destinationObject.Value.Value);
                            audit.SettingsUpdate(destinationObject.Name);
                        }

                        // Checked after the write, so the discovery refresh runs with the new
                        // PreferIpV6 value already stored. It runs whenever the field is present,
                        // even if the value did not change.
                        if (destinationObject.Name == "PreferIpV6")
                        {
                            MfpDiscoveryManager.GetInstance().Refresh();        // get rid of potential stale lease in case of altering this setting
                        }
                    }

                // The password pair is held back during the loop so it can be checked as a pair
                // once all RightFax fields are seen. Every other RightFax field is written
                // immediately.
                if (request.RightFaxSettings != null)
                {
                    AdminDestinationField password1 = null;
                    AdminDestinationField password2 = null;
                    foreach (AdminDestinationField destinationObject in request.RightFaxSettings)
                    {
                        if (destinationObject.Name == "rightfax.password")
                        {
                            password1 = destinationObject;
                        }
                        else if (destinationObject.Name == "rightfax.passwordVerify")
                        {
                            password2 = destinationObject;
                        }
                        else
                        {
                            settingsManager.Update("rightfax.properties", destinationObject.Name, destinationObject.Value.Value);
                            audit.SettingsUpdate(destinationObject.Name);
                        }
                    }

                    // The current message is passed by reference. VerifyPassword replaces it only
                    // on a mismatch, so a RightFax mismatch overwrites any earlier
                    // general-settings message, while a match or an absent pair keeps it.
                    string errorMessage = response.ErrorMessage;
                    // True only when both password fields are present with equal values. Only then
                    // is the first field's value written; the verify field itself is never stored.
                    if (VerifyPassword(password1, password2, ref errorMessage))
                    {
                        settingsManager.Update("rightfax.properties", password1.Name, password1.Value.Value);
                        audit.SettingsUpdate(password1.Name);
                    }
                    response.ErrorMessage = errorMessage;
                }

                // Reached whenever no InvalidSettingValueException occurred, even if ErrorMessage
                // holds validation or password-mismatch text. Partial updates made before such
                // messages are committed.
                tc.Commit();

                // ErrorCode is still 0 here on every path that gets this far, so it becomes -1
                // exactly when some step left a non-empty ErrorMessage.
                if (response.ErrorCode == 0)
                    response.ErrorCode = string.IsNullOrEmpty(response.ErrorMessage) ? 0 : -1;

                return response;
            }
        }

        /// <summary>
        /// Worked cases: both fields null returns false with no message, meaning the password stays
        /// as stored. If only one field is present, or the values are "abc" and "abd", it returns
        /// false and sets the mismatch message. If both values are "abc", it returns true. The
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        private bool VerifyPassword(AdminDestinationField password1, AdminDestinationField password2, ref string errorMessage)
        {
            // no password supplied
            if (password1 == null && password2 == null)
                return false;

            // Both Value.Value strings are compared with string.Equals, so two null inner values
            // count as a match.
            if (password1 == null || password2 == null || !string.Equals(password1.Value.Value, password2.Value.Value))
            {
                errorMessage = "RightFax passwords do not match.  Other settings were updated.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes a custom icon file, and then calls GetSettings to refresh list of icon files
        /// URI: "/DeleteIcon"
        /// Verb: "POST"
        /// </summary>
        public AdminSettingsResponse DeleteIcon(string iconFile)
        {
            // The admin auth cookie value is passed to Customization.DeleteIcon. The method then
            // returns a full GetSettings response, so the client receives the icon list as it
            // stands after the delete.
            Customization custom = new Customization();
            custom.DeleteIcon(GetCookie("DORDALIX_AUTH_ADMIN"), iconFile);
            // set the IconList to the newest list and return all of the settings
            return GetSettings();
        }

        /// <summary>
        /// Gets icon file from httpcontext.current.request
        /// URI: "/GetCustomizationIcons"
        /// Verb: "POST"
        /// </summary>
        public Stream GetCustomizationIcon(string iconFile)
        {
            // Uses the same admin cookie as DeleteIcon, with the fixed "service-administration"
            // name and ButtonType.Button. The returned stream goes straight back to the caller.
            Customization custom = new Customization();
            return custom.GetCustomizationIcon(GetCookie("DORDALIX_AUTH_ADMIN"), "service-administration", ButtonType.Button, iconFile, false);
        }

        /// <summary>
        /// Upload a file to be used for a custom icon.
        /// URI: "/UploadCustomIcon"
        /// Verb: "POST"
        /// </summary>
        public AdminSettingsResponse UploadCustomizationIcon(Stream fileContents)
        {
            // The content type is set to text/html before the upload is processed. The result is
            // the full GetSettings response, including the updated icon list.
            SetContentType("text/html");
            Customization custom = new Customization();
            custom.UploadCustomizationIcon(fileContents);
            return GetSettings();
        }

        /// <summary>
        /// Upload contents of EVRS to be used for settings.
        /// URI: "/UploadEVRSFile"
        /// Verb: "POST"
        /// </summary>
        public GenericResponse UploadEVRSFile(Stream fileContents)
        {
            // Only reads the uploaded file back to the caller as trimmed text. It stores nothing
            // and does not touch SettingsManager.
            SetContentType("text/plain");
            GenericResponse response = new GenericResponse();
            using (MultipartRequestParser parser = new MultipartRequestParser())
            {
                // The parser saves file parts to disk. The "file" parameter's Value is then a file
                // path, which is opened below rather than used as content.
                parser.ParseMultiPartRequest(WebOperationContext.Current.IncomingRequest, fileContents);

                MultipartRequestParameter nsParameter;
                parser.RequestParameters.TryGetValue("namespace", out nsParameter);

                MultipartRequestParameter buttonIdParameter;
                parser.RequestParameters.TryGetValue("buttonID", out buttonIdParameter);

                MultipartRequestParameter tempFile;
                // If the request has no "file" part, resultString keeps its default and the
                // response is still returned without an error.
                if (parser.RequestParameters.TryGetValue("file", out tempFile))
                {
                    using (FileStream stream = new FileStream(tempFile.Value, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        StreamReader reader = new StreamReader(stream);
                        // Trim removes leading and trailing whitespace, such as a final newline,
                        // before the text is returned.
                        response.resultString = reader.ReadToEnd().Trim();
                    }
                }

                return response;
            }
        }

        /// <summary>
        /// Create a new setting.
        /// URI: "/AddSetting"
        /// Verb: "POST"
        /// </summary>
        public AdminObjectUpdateResponse<AdminSetting> AddSetting(AdminSettingCreateRequest request)
        {
            // Unlike UpdateSettings and DeleteSettings, this method does not open a transaction
            // context.
            var response = new AdminObjectUpdateResponse<AdminSetting>
            {
                ErrorMessage = "",
                ErrorCode = 0
            };

            AdminSetting newSetting = request.AdminObject;
            // Checks run in a fixed order and only the first failure is reported. For example, a
            // request with an empty Namespace and an empty Name gets only the Namespace message. A
            // Value made only of spaces is rejected like an empty one.
            if (string.IsNullOrWhiteSpace(newSetting.Namespace))
                response.ErrorMessage = "Namespace cannot be null or empty.";
            else if (string.IsNullOrWhiteSpace(newSetting.Name))
                response.ErrorMessage = "Name cannot be null or empty.";
            else if (string.IsNullOrWhiteSpace(newSetting.Value))
                response.ErrorMessage = "Value cannot be null or empty.";

            // Any validation message above ends the request here with ErrorCode -1, before
            // SettingsManager is consulted.
            if (!string.IsNullOrEmpty(response.ErrorMessage))
            {
                response.ErrorCode = -1;
                return response;
            }


            // check to see if setting exists
            SettingsManager manager = SettingsManager.Instance;

            // Existence is tested by whether GetSetting returns a non-null value for this
            // namespace and name pair.
            GlobalSettingsKey globalKey = new GlobalSettingsKey(newSetting.Namespace, newSetting.Name);
            string value = manager.GetSetting(globalKey);
            // A duplicate is reported as an error instead of overwriting the existing setting.
            if (value != null)
            {
                response.ErrorMessage = "Setting already exists.";
                response.ErrorCode = -1;
                return response;
            }

            // add new setting
            try
            {
                // Description and IsObscured are taken from the request as given. The returned
                // AdminObject is the request object itself, not a copy read back from the store.
                manager.AddSetting(newSetting.Namespace, newSetting.Name, newSetting.Value, newSetting.Description, newSetting.IsObscured);
            }
            catch (Exception exc)
            {
                response.ErrorMessage = "Unable to create setting: " + exc.Message;
                response.ErrorCode = -1;
                return response;
            }

            response.AdminObject = newSetting;


            return response;
        }

        /// <summary>
        /// Delete custom setting from settings.xml file.
        /// URI: "/DeleteSetting"
        /// Verb: "POST"
        /// </summary>
        public ResponseBase DeleteSettings(AdminSettingsDeleteRequest request)
        {
            var response = new ResponseBase
            {
                ErrorMessage = "",
                ErrorCode = 0
            };

            try
            {
                // Every step, including the transaction, sits inside the try. A null AdminObjects
                // list throws on the first foreach and is reported as "Unable to delete settings:
                // " plus the exception message.
                using (ITransactionContext tc = TransactionContextFactory.CreateTransactionContext())
                {
                    IList<AdminSetting> adminObjects = request.AdminObjects;

                    // The first pass only checks categories. A single non-Custom entry rejects the
                    // whole request before anything is removed, for example a list of two Custom
                    // settings and one Legacy setting deletes nothing.
                    foreach (AdminSetting adminObject in adminObjects)
                    {
                        if (adminObject.Category != "Custom")
                        {
                            response.ErrorMessage = "Only custom settings can be deleted.";
                            response.ErrorCode = -1;
                            return response;
                        }
                    }

                    SettingsManager manager = SettingsManager.Instance;

                    // The second pass runs only after every entry passed the category check;
                    // removals are committed together below.
                    foreach (AdminSetting adminObject in adminObjects)
                    {
                        manager.RemoveSetting(adminObject.Namespace, adminObject.Name);
                    }

                    tc.Commit();

                    return response;
                }
            }
            catch (Exception exc)
            {
                // Reached when removal or the commit throws; ErrorCode is -1 as in the validation
                // failure above.
                response.ErrorMessage = "Unable to delete settings: " + exc.Message;
                response.ErrorCode = -1;
            }
            return response;
        }

        /// <summary>
        /// Gets the file content of the file selected from the browse button that was clicked.
        /// URI: "/UploadSettingValue"
        /// Verb: "POST"
        /// </summary>
        public GenericResponse UploadSettingValue(Stream fileContents)
        {
            // Unlike UploadEVRSFile, this method stores the uploaded content as a setting value
            // and returns that stored value. Failures are reported with ErrorCode 1, not -1.
            SetContentType("text/plain");

            try
            {
                // post pages don't support pretty URI,
                // we need to get file content from here
                GenericResponse response = new GenericResponse();
                using (MultipartRequestParser parser = new MultipartRequestParser())
                {
                    parser.ParseMultiPartRequest(WebOperationContext.Current.IncomingRequest, fileContents);

                    MultipartRequestParameter nsParameter;
                    parser.RequestParameters.TryGetValue("namespace", out nsParameter);

                    MultipartRequestParameter nameParameter;
                    parser.RequestParameters.TryGetValue("name", out nameParameter);

                    // Brivotix settings get per-name conversion; any other name in this namespace
                    // is stored as an empty string.
                    if ("mfp.brivotix.properties".Equals(nsParameter.Value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        MultipartRequestParameter tempFile;
                        // With no "file" part, nothing is updated and resultString keeps its
                        // default. The Brivotix branch and the generic branch below both behave
                        // this way.
                        if (parser.RequestParameters.TryGetValue("file", out tempFile))
                        {
                            var tempFileValue = string.Empty;
                            // Name comparisons ignore case, so "Brivotix.CSF.Application.Cert"
                            // takes the same path as the lower-case name.
                            if ("brivotix.csf.application.cert".Equals(nameParameter.Value, StringComparison.InvariantCultureIgnoreCase))
                            {
                                tempFileValue = Utility.FormatCertData(tempFile.Value);
                            }
                            else if ("brivotix.csf.application.additionalcerts".Equals(nameParameter.Value, StringComparison.InvariantCultureIgnoreCase))
                            {
                                tempFileValue = Utility.GetMultipleCertsData(tempFile.Value);
                            }
                            else if ("brivotix.csf.application.icon".Equals(nameParameter.Value, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The image is loaded from the saved temp file and saved again
                                // into memory in its own RawFormat, with no change of size. The
                                // resulting bytes are stored as Base64, which Download later
                                // decodes.
                                using (Image image = Image.FromFile(tempFile.Value))
                                {
                                    using (var stream = new MemoryStream())
                                    {
                                        image.Save(stream, image.RawFormat);
                                        byte[] resizedBytes = stream.ToArray();
                                        tempFileValue = Convert.ToBase64String(resizedBytes);
                                    }
                                }
                            }

                            // The stored value and the returned resultString are the same
                            // converted text: certificate data, Base64 image data, or an empty
                            // string for any other Brivotix name.
                            SettingsManager manager = SettingsManager.Instance;

                            // update setting with content from file
                            manager.Update(nsParameter.Value, nameParameter.Value, tempFileValue);

                            response.resultString = tempFileValue;
                        }

                    }
                    else
                    {
                        MultipartRequestParameter tempFile;

                        // Outside the Brivotix namespace, the whole file is stored as read,
                        // without trimming, under the submitted namespace and name.
                        if (parser.RequestParameters.TryGetValue("file", out tempFile))
                        {
                            string tempFileValue;
                            using (FileStream stream = new FileStream(tempFile.Value, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                StreamReader reader = new StreamReader(stream);
                                tempFileValue = reader.ReadToEnd();
                            }

                            SettingsManager manager = SettingsManager.Instance;

                            // update setting with content from file
                            manager.Update(nsParameter.Value, nameParameter.Value, tempFileValue);

                            // return file contents
                            response.resultString = tempFileValue;

                        }

                    }

                    return response;
                }
            }
            catch (Exception exp)
            {
                // A missing "namespace" or "name" part leaves its parameter null, and the first
                // Value access throws. Any such exception, and any parse, file, image or update
                // error, ends up here with the exception message.
                GenericResponse response = new GenericResponse();
                response.ErrorMessage = exp.Message;
                response.ErrorCode = 1;
                return response;
            }
        }

        /// <summary>
        /// Downloads the file for a specific setting.
        /// URI: "/Download/{nameSpace}/{name}"
        /// Verb: "POST"
        /// </summary>
        public Stream Download(string nameSpace, string name)
        {
            Stream outputStream;
            SettingsManager manager = SettingsManager.Instance;

            // Namespace and name are matched ignoring case. If no setting matches, setting is null
            // and the permission check below is skipped.
            var setting = manager.AllSettings.Values.FirstOrDefault(a =>
                string.Equals(a.Key.Namespace, nameSpace, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(a.Key.Name, name, StringComparison.OrdinalIgnoreCase));
            // Only an encrypted setting without download permission is refused with HTTP 403.
            // Unencrypted settings are always downloadable here.
            if (setting != null && SettingsManager.IsEncrypted(setting) && !SettingsManager.isAllowDownLoadable(setting))
            {
                throw new WebFaultException(HttpStatusCode.Forbidden);
            }

            // The icon setting is stored as Base64 by UploadSettingValue and is decoded back to
            // bytes here. It is always labelled image/png with a .png file name, whatever format
            // the original image had.
            if ("brivotix.csf.application.icon".Equals(name, StringComparison.InvariantCultureIgnoreCase))
            {
                outputStream = new MemoryStream(Convert.FromBase64String(manager.GetSetting(nameSpace, name)));
                WebOperationContext.Current.OutgoingResponse.ContentType = "image/png";
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", "attachment; filename=" + name + ".png");
            }
            else
            {
                // Every other setting is returned as text, with an XML content type and a name.xml
                // file name.
                outputStream = GenerateStreamFromString(manager.GetSetting(nameSpace, name));

                WebOperationContext.Current.OutgoingResponse.ContentType = "application/xml";
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", "attachment; filename=" + name + ".xml");
            }
            // WebHeaderCollection.Add with a single "name: value" string adds a Set-Cookie header.
            // The fileDownload=true cookie for path / is sent on every download response from this
            // method.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Set-Cookie: fileDownload=true; path=/");
            return outputStream;
        }


        /// <summary>
        /// The writer is flushed but not disposed, because disposing it would also close the
        /// MemoryStream before the caller reads it. StreamWriter(Stream) writes UTF-8 without a
        /// byte order mark.
        /// </summary>
        private Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            // Rewinds to the start, so the caller reads the whole string rather than an empty
            // stream positioned at its end.
            stream.Position = 0;
            return stream;
        }
    }

}
