/*
 * Serves the legacy endpoints that MFP and mobile clients call: licence checks, pings, profiles
 * and shortcuts, login, index-field validation and lookup, scan settings, icons, device logs and
 * job history. A scan flows from Submit through CreateTransaction/StartJob (when no transaction
 * exists yet) to ScanPage, which creates whole pages directly or stores image fragments as partial
 * pages and joins them in CombinePartialPages, and finally to EndJob. Per-call identity lives in
 * the shared DordalixSession.CurrentSession, which SetCurrentSession rebuilds from the request and
 * the device's stored user session, so most operations call it before anything reads the session.
 * The last message part number of each job is kept in the device's options XML, which lets
 * repeated device messages be detected as duplicates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Threading;
using System.Collections;
using Galtarix.Common.DataStorage;
using Galtarix.Common.Destinations;
using Galtarix.Common.Logging;
using Galtarix.Common.Security;
using Galtarix.Common.Utils.Json;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Settings;
using Galtarix.DORDALIX.DataModel.Common.Settings.Image;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.Helpers.Converters;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.Coversheet;
using Galtarix.DORDALIX.Destinations.TaldeRo;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataModel.WCF.Legacy;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Request;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Response;
using Galtarix.DORDALIX.Licensing;
using Galtarix.DORDALIX.Queue;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Services.Contracts.Administrative;
using Galtarix.DORDALIX.Services.Contracts.Legacy;
using Galtarix.DORDALIX.Services.Implementation.Administrative;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Services.Implementation.Legacy.Util;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Error;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.DORDALIX.Utils.IO;
using Galtarix.DORDALIX.WCF;
using MimeType = Galtarix.DORDALIX.WCF.MimeType;

namespace Galtarix.DORDALIX.Services.Implementation.Legacy
{
    /// <summary>
    /// Service implementation of the legacy device contract. ASP.NET compatibility mode is allowed
    /// but not required, so the class runs either way. Apart from the two loggers it keeps no
    /// fields; all request state travels through parameters and DordalixSession.CurrentSession.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class JavaDeviceService : IJavaDeviceService
    {
        /// <summary>
        /// Logger that SendLog uses for messages the device itself reports, kept apart from the
        /// class's own diagnostic Logger below. It is an instance field, so each service instance
        /// gets its logger from the helper when it is constructed.
        /// </summary>
        private IGaltarixLogger DeviceLogger = GaltarixDeviceLogHelper.GetLoggerFor("Galtarix.DORDALIX.Services.Implementation.Legacy.JavaDeviceService.DeviceLog");
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(JavaDeviceService));

        /// <summary>
        /// Shortcut kind ordinals sent to the device; Convert(ClientButton) reports every server
        /// button as Global.
        /// </summary>
        private enum JavaShortcutTypeOrdinal
        {
            Unknown = 0,
            Global = 1,
            Group = 2,
            Personal = 3
        }

        #region Constants

        /// <summary>
        /// Prefix for the debug line most public operations write with the calling user's name.
        /// </summary>
        private const string CurrentUserLog = "Current user: ";
        /// <summary>
        /// Subfolder of a transaction's image resource where fragments of a page are kept until
        /// CombinePartialPages joins them.
        /// </summary>
        private const string PARTIAL_FOLDER = "partials";
        /// <summary>
        /// Name of the multipart part whose value holds the JSON request body in
        /// SubmitImagesStream.
        /// </summary>
        private const string REQUEST_STREAM_METADATA = "json";
        /// <summary>
        /// Name of the multipart part that carries the uploaded image file in SubmitImagesStream.
        /// </summary>
        private const string REQUEST_STREAM_IMAGE = "request";
        /// <summary>
        /// Sentinel a device sends in place of its own IP address, asking the server to use the
        /// address it sees on the connection; checked in CheckLicense and ParseDeviceInfo.
        /// </summary>
        private const string GET_CLIENT_IP_BY_SERVER = "Get.Client.IP.By.Server";

        #endregion

        private void PrintJson(bool request, object o)
        {
        }

        /// <summary>
        /// Tells the device whether it is registered and licensed. A device configuration request
        /// is built with automatic registration allowed, DeviceService resolves it, and the result
        /// is reduced to TA_SUCCESS or an error code with DeviceService's message.
        /// </summary>
        public JavaMfpResponse CheckLicense(JavaMfpLicenseCheckRequest postData)
        {
            Logger.Debug(CurrentUserLog + postData.User);

            PrintJson(true, postData);

            var deviceService = new DeviceService();
            var request = new DeviceConfigurationRequest
            {
                DeviceInfo = DeviceConverter.Convert(postData),
                DeviceSessionID = postData.SessionID,
                AllowAutoRegistration = true,
                Language = postData.Language,
            };

            // Handle the special use case when the MFP asks the server to determine its IP address.
            if (request.DeviceInfo.DeviceIP == GET_CLIENT_IP_BY_SERVER)
            {
                // Use server end device IP address instead.
                request.DeviceInfo.DeviceIP = WCFServiceBase.GetClientIPAddress();
            }

            var settingsManager = SettingsManager.Instance;

            // When the system requires an authenticated user before an MFP may register, the
            // device must not register itself during this check; registration is left to a later
            // UI login.
            if (settingsManager.DordalixSystem.IsAuthenticationRequiredForMfpRegistrationEnabled)
            {
                //During MFP registration, disallow automatic registration on login
                request.AllowAutoRegistration = false;
            }

            // The device's language is made the thread culture so messages produced by
            // DeviceService come back localized; the previous culture returns when the using block
            // ends.
            using (DordalixThreadCultureSwitch.PushCulture(postData.Language, true))
            {
                var deviceConfigurationResponse = deviceService.GetDeviceConfigurationInternal(request, false);
                // Narrowed to short because JavaMfpResponse.Result is filled with short values
                // throughout this class.
                short errorCode = (short)deviceConfigurationResponse.ErrorCode;

                // Only a successful configuration call is re-examined; any other error code is
                // returned as is, together with its message.
                if (errorCode == (short)TASvrErrors.TA_SUCCESS)
                {
                    //Check to see if device is licensed
                    errorCode = deviceConfigurationResponse.IsLicensed
                                    ? (short)TASvrErrors.TA_SUCCESS
                                    : (short)TASvrErrors.TA_LogonError;
                    // Example: an unregistered, unlicensed device on a system with both
                    // authentication-required and automatic registration enabled still gets
                    // TA_SUCCESS, since it will be registered when a user logs in.
                    if (!deviceConfigurationResponse.IsRegistered
                        && settingsManager.DordalixSystem.IsAuthenticationRequiredForMfpRegistrationEnabled
                        && settingsManager.DordalixSystem.IsAutomaticMfpRegistrationEnabled)
                    {
                        errorCode = (short)TASvrErrors.TA_SUCCESS; //MFP registration won't occur until login to UI, so ignore.
                    }
                }

                var response = new JavaMfpResponse()
                {
                    Result = errorCode,
                    ErrorMessage = deviceConfigurationResponse.ErrorMessage
                };

                PrintJson(false, response);

                return response;
            }
        }

        /// <summary>
        /// Health check for the device. When the system resource check fails it returns
        /// TA_RegisterError with the server connection message; otherwise it returns a default
        /// JavaMfpResponse.
        /// </summary>
        public JavaMfpResponse Ping(JavaMfpPingRequest postData)
        {
            Logger.Debug(CurrentUserLog + postData.User);

            PrintJson(true, postData);

            var resourceCheckResult = DordalixSystemResourceChecker.CheckSystemResources();
            if (resourceCheckResult.Code != (short) TASvrErrors.TA_SUCCESS)
            {
                JavaMfpResponse response;
                // The culture switch wraps only the building of the error response, so the message
                // is read while the device's language is the thread culture.
                using (DordalixThreadCultureSwitch.PushCulture(postData.Language, true))
                {
                    response = new JavaMfpResponse
                        {
                           Result = (short) TASvrErrors.TA_RegisterError,
                           ErrorMessage = LegacyService.ERROR_SERVER_CONNECTION
                        };
                }
                return response;
            }

            var okResponse = new JavaMfpResponse();
            PrintJson(false, okResponse);
            return okResponse;
        }

        /// <summary>
        /// Copies the identity fields of a device request into a ClientDevice, replacing the
        /// GET_CLIENT_IP_BY_SERVER sentinel with the address the server sees on the connection.
        /// GetDeviceProfile, Authenticate and getDeviceId use it for device lookups and
        /// configuration requests.
        /// </summary>
        private static ClientDevice ParseDeviceInfo(JavaMfpRequest baseRequest)
        {
            var deviceIpAddress = baseRequest.DeviceIP;

            if (deviceIpAddress == GET_CLIENT_IP_BY_SERVER)
            {
                deviceIpAddress = WCFServiceBase.GetClientIPAddress();
            }
            
            var str = new ClientDevice
                {
                    DeviceID = baseRequest.DeviceID,
                    DeviceIP = deviceIpAddress,
                    DeviceMac = baseRequest.DeviceMac,
                    DeviceModel = baseRequest.DeviceModel,
                    DeviceVendor = baseRequest.DeviceVendor,
                    ClientVersion = baseRequest.ClientVersion,
                    DeviceHostname = baseRequest.DeviceHostname,
                    DeviceName = baseRequest.DeviceName,
                    LicenseModel = baseRequest.LicenseModel
                };
             return str;
        }

        /// <summary>
        /// Turns one server ClientButton into the shortcut shape the device understands. The icon
        /// name depends on ButtonContext: list pages get the category icon, the navigate-up entry
        /// the parent folder icon, and every other button the generic shortcut icon. Batch class
        /// and form type are empty and IndexFields is null; the device fetches fields separately
        /// through GetIndexFields.
        /// </summary>
        private static JavaShortcutDestination Convert(ClientButton button)
        {
            string iconName;

            if (button.ButtonContext == (long)DordalixDestinationContext.ListPage)
            {
                iconName = "CATEGORY";
            }
            else if (button.ButtonContext == (long)DordalixDestinationContext.NavigatingUpList)
            {
                iconName = "NAVIGATINGTOTHEPARENTFOLDER";
            }
            else
            {
                iconName = "Shortcut";
            }

            // DisplayLabel comes from the localizer keyed by ButtonID, with DisplayName, or Name
            // when DisplayName is null, passed as the fallback text.
            var javaShortcutDestination = new JavaShortcutDestination
                {
                    ButtonID = button.ButtonID,
                    Name = button.Name,
                    DisplayLabel = ClientButtonConverter.GetLocalizedDestinationName(button.ButtonID, button.DisplayName ?? button.Name),
                    BatchClass = string.Empty,
                    FormType = string.Empty,
                    IconName = iconName,
                    IconUri = button.IconUri,
                    IndexFields = null,
                    DestinationType = (int)JavaButtonType.Icon,
                    NotificationEnabled = button.ShowNotification,
                    ShortcutTypeOrdinal = (int)JavaShortcutTypeOrdinal.Global,
                    ButtonContext = button.ButtonContext,
                    FormVersion = button.FormVersion,
                    HasValidationScript = button.HasValidationScript,
                    CategoryPath = button.Path,
                    DisplayPath = button.DisplayPath,
                };

            // Activity-state buttons have their ButtonID replaced by the global id string
            // TaldeRoScanActivityDestination builds from the whole button.
            if (button.ButtonContext == (long)DordalixDestinationContext.ActivityState)
            {
                javaShortcutDestination.ButtonID = TaldeRoScanActivityDestination.BuildGlobalIdString(button);
            }

            return javaShortcutDestination;
        }

        /// <summary>
        /// Builds the device's shortcut list: an optional built-in Logon entry first, carrying the
        /// login method as an int, then one converted entry per client button in input order. A
        /// null button list yields only the Logon entry, or an empty list when allowLogon is false.
        /// Example: allowLogon true with two buttons gives three entries, Logon at index 0.
        /// </summary>
        public static List<JavaShortcutDestination> Convert(IEnumerable<ClientButton> clientButtons, bool allowLogon, LoginMethod loginMethod = LoginMethod.Password)
        {
            var javaShortcutDestinations = new List<JavaShortcutDestination>();

            // Add Logon for default configuration
            if (allowLogon)
            {
                var logonDestination = new JavaShortcutDestination()
                    {
                        Name = "Logon",
                        DisplayLabel = "Logon",
                        IconName = "Logon",
                        DestinationType = (int)JavaButtonType.Builtin,
                        IconUri = "icon-default-shortcut.png",
                        LoginMethod = (int)loginMethod,
                    };
                javaShortcutDestinations.Add(logonDestination);
            }

            // Add the list of supported-destinations and shortcuts from the server device profile
            if (clientButtons != null)
            {
                Logger.Debug("Using shortcuts from profile");

                foreach (var clientButton in clientButtons)
                {
                    Logger.Debug("Shortcut: {0}", clientButton.Name);
                    var javaShortcut = Convert(clientButton);
                    javaShortcutDestinations.Add(javaShortcut);
                }
            }

            return javaShortcutDestinations;
        }

        /// <summary>
        /// Returns the shortcuts and session settings a device shows at its start screen. It fails
        /// fast with TA_RegisterError when system resources are short; otherwise DeviceService
        /// supplies the device configuration. An unregistered device on a system that requires
        /// authentication for registration falls back to a login-only configuration, so the device
        /// can still offer login.
        /// </summary>
        public JavaMfpGetProfileResponse GetDeviceProfile(JavaMfpGetProfileRequest postData)
        {
            Logger.Debug(CurrentUserLog + postData.User);

            PrintJson(true, postData);

            using (DordalixThreadCultureSwitch.PushCulture(postData.Language, true))
            {
                var serviceStatus = DordalixSystemResourceChecker.CheckSystemResources();
                if (serviceStatus.Code != (short)TASvrErrors.TA_SUCCESS)
                {
                    return new JavaMfpGetProfileResponse
                    {
                        Result = (short)TASvrErrors.TA_RegisterError,
                        ErrorMessage = LegacyService.ERROR_SERVER_CONNECTION
                    };
                }

                var deviceService = new DeviceService();
                var allowAutoRegistration = true;
                var request = new DeviceConfigurationRequest
                {
                    DeviceInfo = ParseDeviceInfo(postData),
                    DeviceSessionID = postData.SessionID,
                    AllowAutoRegistration = allowAutoRegistration,
                    Language = postData.Language,
                    UserID = postData.User,
                    CategoryPath = postData.CurrentProfileCategoryPath,
                };

                var settingsManager = SettingsManager.Instance;

                // Same rule as in CheckLicense: registration must wait for an authenticated user,
                // so the profile request may not register the device.
                if (settingsManager.DordalixSystem.IsAuthenticationRequiredForMfpRegistrationEnabled)
                {
                    //During MFP registration, disallow automatic registration on login
                    request.AllowAutoRegistration = false;
                }

                DeviceConfigurationResponse response = deviceService.GetDeviceConfiguration(request);

                // The login-only configuration replaces the response, but its error code and
                // message are overwritten with those of the first call, so the device gets login
                // buttons while still being told why it is not registered.
                if (!response.IsRegistered && settingsManager.DordalixSystem.IsAuthenticationRequiredForMfpRegistrationEnabled)
                {
                    //Attempt a login-only configuration request
                    var error = response.ErrorCode;
                    string displayText = response.ErrorMessage;

                    response = deviceService.GetLoginOnlyConfiguration(request);

                    response.ErrorCode = error;
                    response.ErrorMessage = displayText;
                }

                // ProfileID is always empty and ProfileTimestamp always 0; IsNotTrimString simply
                // follows the TaldeRo environment flag.
                var javaResponse = new JavaMfpGetProfileResponse
                {
                    ProfileID = String.Empty,
                    ProfileTimestamp = 0L,
                    SessionID = response.SessionID,
                    ErrorMessage = response.ErrorMessage,
                    Result = (short)response.ErrorCode,
                    AutoLogoutTime = response.AutoLogoutTime,
                    LoginMethod = ((int)response.LoginMethod),
                    IsNotTrimString = DordalixEnvironment.IsTaldeRo
                };

                // An unlicensed device is always offered password login, whatever login method its
                // profile sets.
                var actualLoginMethod = response.IsLicensed ? javaResponse.LoginMethod : (int)LoginMethod.Password;
                // AllowLogon from the configuration decides whether the built-in Logon entry heads
                // the list.
                IEnumerable<JavaShortcutDestination> javaShortcuts = Convert(response.Buttons, response.AllowLogon, (LoginMethod)actualLoginMethod);

                javaResponse.Destinations = javaShortcuts.ToArray();

                // Runs after the array is built because it edits IconUri on the shortcut objects
                // in place.
                ClearShortIconUrisBasedOnDeviceVendor(postData.DeviceVendor, javaResponse.Destinations);
                
                PrintJson(false, javaResponse);

                return javaResponse;
            }
        }

        /// <summary>
        /// Returns the user id of every user the identity store aggregates, in the store's order,
        /// without filtering by device, group or session.
        /// </summary>
        public JavaMfpGetAllUsersResponse GetAllUsers(JavaMfpGetAllUsersRequest postData)
        {
            Logger.Debug(CurrentUserLog + postData.User);

            PrintJson(true, postData);

            var identityStore = SecurityFactory.GetIdentityStore();
            var aggregateUsers = (from user in identityStore.AggregateUsers select user.UserID).ToList();

            var javaMfpGetAllUsersResponse = new JavaMfpGetAllUsersResponse()
                {
                    Users = aggregateUsers
                };

            PrintJson(false, javaMfpGetAllUsersResponse);

            return javaMfpGetAllUsersResponse;
        }

        /// <summary>
        /// Returns the index fields configured for the button the device selected. The session is
        /// set first so DestinationService sees the calling user, and the button is rebuilt from
        /// context and global id. DORDALIXException raised while converting the fields becomes
        /// TA_RegisterError with the exception text; exceptions from GetButtonConfiguration itself
        /// are not caught here.
        /// </summary>
        [DordalixLegacyOperation]
        public JavaMfpGetIndexFieldsResponse GetIndexFields(JavaMfpGetIndexFieldsRequest postData)
        {
            Logger.Debug(CurrentUserLog + postData.User);

            SetCurrentSession(postData);

            PrintJson(true, postData);

            var currentResponseObject = new JavaMfpGetIndexFieldsResponse();

            var buttonConfigurationRequest = new ButtonConfigurationRequest
                                                 {
                                                     SessionID = postData.SessionID,
                                                     Credential = new ButtonConfigurationRequestUserCredential
                                                                      {
                                                                          User = postData.User
                                                                      },
                                                     Button = DestinationServiceHelper.CreateClientButton(postData.ButtonContext, postData.GlobalID),
                                                     DeviceID = postData.DeviceID
                                                 };

            buttonConfigurationRequest.Language = postData.Language;
            IDestinationService destinationService = new DestinationService();
            ButtonConfigurationResponse buttonConfigurationResponse = destinationService.GetButtonConfiguration(buttonConfigurationRequest);

            try
            {
                // The device type string selects which visibility flag decides Hidden for each
                // field.
                currentResponseObject.IndexFields = ConvertAdminDestinationFieldsToJavaIndexFields(postData, buttonConfigurationResponse.Fields, ConvertDeviceType(postData.DeviceType));
            }
            catch (DORDALIXException ex)
            {
                currentResponseObject.ErrorMessage = ex.Message;
                currentResponseObject.Result = (short) TASvrErrors.TA_RegisterError;
            }

            PrintJson(false, currentResponseObject);

            return currentResponseObject;
        }

        /// <summary>
        /// Parses the device type name with Enum.TryParse, which is case-sensitive and also accepts
        /// numeric strings; on a failed parse the out value is set to the enum's default value.
        /// </summary>
        private static DeviceType ConvertDeviceType(string strDeviceType)
        {
            var deviceType = DeviceType.Mfp;
            Enum.TryParse(strDeviceType, out deviceType);
            return deviceType;
        }

        /// <summary>
        /// Turns a boolean string into the 0/1 form devices use for boolean fields. Only a
        /// case-insensitive "False" becomes "0"; any other non-null text, including "no" or an
        /// empty string, becomes "1". Null passes through as null.
        /// </summary>
        private static string GetIntFromBoolean(string value)
        {
            if (value != null)
            {
                if (value.Equals(Boolean.FalseString, StringComparison.OrdinalIgnoreCase))
                {
                    value = "0";
                }
                else
                {
                    value = "1";
                }
            }

            return value;
        }

        /// <summary>
        /// Reverse of GetIntFromBoolean for values coming back from the device: exactly "0" becomes
        /// "false", any other non-null text (for example "00" or "") becomes "true", and null stays
        /// null. Output is lower case.
        /// </summary>
        private static string GetBooleanFromInt(string value)
        {
            if (value != null)
            {
                if (value.Equals("0"))
                {
                    value = Boolean.FalseString.ToLower();
                }
                else
                {
                    value = Boolean.TrueString.ToLower();
                }
            }

            return value;
        }

        /// <summary>
        /// Reduces the server field type to the small set of device data types and fills numeric
        /// ranges from .NET type limits. Integer and long map to Integer, float and double to
        /// Float, boolean to Integer with range 0..1 to match GetIntFromBoolean, time and date to
        /// Time and Date, and every other type stays String. The exact server type name is also
        /// passed as Dordalix4DataType so ConvertJavaIndexField can restore it when the field comes
        /// back.
        /// </summary>
        private static JavaIndexField MapJavaDataType(JavaIndexField javaField, AdminDestinationField destinationField)
        {
            AdminDestinationFieldType fieldType = destinationField.FieldType;
            
            // Pass the underlying fieldtype through to the app
            javaField.Dordalix4DataType = fieldType.Name;

            var isInteger = fieldType == AdminDestinationFieldType.IntegerDataType;
            var isLong = fieldType == AdminDestinationFieldType.LongDataType;
            var isFloat = fieldType == AdminDestinationFieldType.FloatDataType;
            var isDouble = fieldType == AdminDestinationFieldType.DoubleDataType;
            var isTime = fieldType == AdminDestinationFieldType.TimeDataType;
            var isDate = fieldType == AdminDestinationFieldType.DateDataType;
            var isBoolean = fieldType == AdminDestinationFieldType.BooleanDataType;

            javaField.DataType = "String";

            if (isInteger)
            {
                javaField.DataType = "Integer";
                // Invariant culture keeps the limits free of locale-specific signs and separators,
                // e.g. "-2147483648", so the device can parse them on any server locale.
                javaField.MaxValue = int.MaxValue.ToString(CultureInfo.InvariantCulture);
                javaField.MinValue = int.MinValue.ToString(CultureInfo.InvariantCulture);
            }
            else if (isLong)
            {
                // A long field is still reported as Integer, but with the 64-bit limits instead of
                // the 32-bit ones.
                javaField.DataType = "Integer";
                javaField.MaxValue = long.MaxValue.ToString(CultureInfo.InvariantCulture);
                javaField.MinValue = long.MinValue.ToString(CultureInfo.InvariantCulture);
            }
            else if (isFloat)
            {
                javaField.DataType = "Float";
                javaField.MaxValue = float.MaxValue.ToString(CultureInfo.InvariantCulture);
                javaField.MinValue = float.MinValue.ToString(CultureInfo.InvariantCulture);
            }
            else if (isDouble)
            {
                javaField.DataType = "Float";
                javaField.MaxValue = double.MaxValue.ToString(CultureInfo.InvariantCulture);
                javaField.MinValue = double.MinValue.ToString(CultureInfo.InvariantCulture);
            }
            else if (isBoolean)
            {
                // Booleans travel as integers, so the range is pinned to the two values
                // GetIntFromBoolean produces.
                javaField.DataType = "Integer";
                javaField.MaxValue = "1";
                javaField.MinValue = "0";
            }
            else if (isTime)
            {
                javaField.DataType = "Time";
            }
            else if (isDate)
            {
                javaField.DataType = "Date";
            }

            return javaField;
        }

        /// <summary>
        /// Returns the scan settings of the shortcut the device selected, encoded as the numeric
        /// strings the device expects. In TaldeRo, activity-state buttons take the scan-activity
        /// settings; every other button takes the regular destination settings in the current UI
        /// culture. When no scan settings exist, every value is null and every UserChangeable flag
        /// is false.
        /// </summary>
        public JavaMfpGetScanSettingsResponse GetScanSettings(JavaMfpGetScanSettingsRequest postData)
        {
            Logger.Debug(CurrentUserLog + postData.User);

            SetCurrentSession(postData);

            PrintJson(true, postData);

            var client = DestinationServiceHelper.CreateClientButton(postData.ButtonContext, postData.ShortcutID);
            var scanAndExportSettingsXml = DordalixEnvironment.IsTaldeRo && client.ButtonContext == (long) DordalixDestinationContext.ActivityState
                                               ? DestinationService.GetScanActivityScanAndExportSettingsXml(client, Thread.CurrentThread.CurrentUICulture)
                                               : DestinationService.GetScanAndExportSettingsXml(client.ButtonContext, client.ButtonID, Thread.CurrentThread.CurrentUICulture);
           
            // Item1 is the scan part of the returned settings pair; the other item is not read
            // here.
            ScanSettingsXml scanSettingsXml = scanAndExportSettingsXml.Item1;

            string colorMode = null;
            string hDpi = null;
            string vDpi = null;
            string sideMode = null;

            if (scanSettingsXml != null)
            {
                // Fixed resolutions give matching horizontal and vertical strings, adaptive
                // resolution gives "0", and any other value falls back to 200.
                switch (scanSettingsXml.ScanDpi)
                {
                    case ImageDpi.Dpi100:
                        hDpi = "100";
                        vDpi = "100";
                        break;
                    case ImageDpi.Dpi200:
                        hDpi = "200";
                        vDpi = "200";
                        break;
                    case ImageDpi.Dpi300:
                        hDpi = "300";
                        vDpi = "300";
                        break;
                    case ImageDpi.Dpi400:
                        hDpi = "400";
                        vDpi = "400";
                        break;
                    case ImageDpi.DpiAdaptive:
                        hDpi = "0";
                        vDpi = "0";
                        break;
                    default:
                        hDpi = "200";
                        vDpi = "200";
                        break;
                }

                // Colour codes: 3 colour, 2 grayscale, 1 mono, 0 automatic detection; unknown
                // values fall back to colour.
                switch (scanSettingsXml.ScanColorMode)
                {
                    case ColorMode.Color:
                        colorMode = "3";
                        break;
                    case ColorMode.Grayscale:
                        colorMode = "2";
                        break;
                    case ColorMode.Mono:
                        colorMode = "1";
                        break;
                    case ColorMode.ColorDetect:
                        colorMode = "0";
                        break;
                    default:
                        colorMode = "3";
                        break;
                }
                // Applied after the switch, so it overrides the configured mode; e.g. Color
                // together with this flag sends "1".
                if (scanSettingsXml.MaximizeQualityOverSpeed)
                {
                    colorMode = "1"; // MaximizeQualityOverSpeed -> Use Black & White, or monochrome.
                }

                // Side codes: 1 simplex, 2 duplex, 0 undefined; any other value falls back to
                // one-sided.
                switch (scanSettingsXml.SideMode)
                {
                    case SideMode.Simplex:
                        sideMode = "1";
                        break;
                    case SideMode.Duplex:
                        sideMode = "2";
                        break;
                    case SideMode.Undefined:
                        sideMode = "0";
                        break;
                    default:
                        sideMode = "1"; //One-sided scanning
                        break;
                }
            }

            // PaperSize is sent as the enum member's name.
            var javaResponse = new JavaMfpGetScanSettingsResponse
                                   {
                                       ScanSettings =
                                           new JavaScanSettings
                                               {
                                                   ColorMode = colorMode,
                                                   ColorModeUserChangeable = scanSettingsXml != null && scanSettingsXml.ColorModeUserChangeable,
                                                   HorizontalDpi = hDpi,
                                                   VerticalDpi = vDpi,
                                                   ResolutionUserChangeable = scanSettingsXml != null && scanSettingsXml.ResolutionUserChangeable,
                                                   SideMode = sideMode,
                                                   SidesUserChangeable = scanSettingsXml != null && scanSettingsXml.SidesUserChangeable,
                                                   PaperSize = scanSettingsXml != null ? scanSettingsXml.PaperSize.ToString() : null,
                                                   PageSizeUserChangeable = scanSettingsXml != null && scanSettingsXml.PageSizeUserChangeable
                                               }
                                   };

            PrintJson(false, javaResponse);

            return javaResponse;
        }

        /// <summary>
        /// Converts administrative scan settings, optionally overridden by as-scanned field values,
        /// into device scan settings. Codes match GetScanSettings except that adaptive DPI falls
        /// back to 200 instead of "0", ColorDetect sends "3" instead of "0", and every side mode
        /// other than simplex, including undefined, becomes duplex "2". When the helper returns no
        /// settings, a fixed default of grayscale, 200 DPI, duplex, Letter and nothing
        /// user-changeable is returned.
        /// </summary>
        public JavaScanSettings AdminToJavaScanSettings(AdminScanSetting scanSettings, IList<AdminDestinationField> asScannedFields)
        {
            #region convert dest Settings to scanSettings.
            // Fields whose names carry the ScanSetting: prefix replace the matching members of
            // scanSettings in place, so the caller's object is changed; other names are ignored
            // and a later field with the same name wins.
            if ((scanSettings != null) && (asScannedFields != null))
            {
                foreach (var ads in asScannedFields)
                {
                    if (ads.Name.Equals("ScanSetting:FIELD_SCAN_COLOR_MODE"))
                    {
                        scanSettings.ScanColorMode = ads;
                    }
                    else if (ads.Name.Equals("ScanSetting:FIELD_SCAN_DPI"))
                    {
                        scanSettings.ScanDpi = ads;
                    }
                    else if (ads.Name.Equals("ScanSetting:FIELD_SCAN_PAPER_SIZE"))
                    {
                        scanSettings.PaperSize = ads;
                    }
                    else if (ads.Name.Equals("ScanSetting:FIELD_SCAN_SIDE_MODE"))
                    {
                        scanSettings.SideMode = ads;
                    }
                }
            }

            #endregion

            var scanSettingsJava = new JavaScanSettings();
            // A null result from the helper selects the fixed defaults in the else branch.
            var scanSettingsXml = Administrative.Helpers.AdminScanSettingHelper.Instance.Convert(scanSettings);
            if (scanSettingsXml != null)
            {
                switch (scanSettingsXml.ScanDpi)
                {
                    case ImageDpi.Dpi100:
                        scanSettingsJava.HorizontalDpi = "100";
                        scanSettingsJava.VerticalDpi = "100";
                        break;
                    case ImageDpi.Dpi200:
                        scanSettingsJava.HorizontalDpi = "200";
                        scanSettingsJava.VerticalDpi = "200";
                        break;
                    case ImageDpi.Dpi300:
                        scanSettingsJava.HorizontalDpi = "300";
                        scanSettingsJava.VerticalDpi = "300";
                        break;
                    case ImageDpi.Dpi400:
                        scanSettingsJava.HorizontalDpi = "400";
                        scanSettingsJava.VerticalDpi = "400";
                        break;
                    case ImageDpi.DpiAdaptive:
                    default:
                        //Default to 200
                        scanSettingsJava.HorizontalDpi = "200";
                        scanSettingsJava.VerticalDpi = "200";
                        break;
                }

                switch (scanSettingsXml.ScanColorMode)
                {
                    case ColorMode.Color:
                        scanSettingsJava.ColorMode = "3";
                        break;
                    case ColorMode.Mono:
                        scanSettingsJava.ColorMode = "1";
                        break;
                    case ColorMode.Grayscale:
                        scanSettingsJava.ColorMode = "2";
                        break;
                    case ColorMode.ColorDetect:
                    default:
                        scanSettingsJava.ColorMode = "3";
                        break;
                }

                scanSettingsJava.PaperSize = scanSettingsXml.PaperSize.ToString();

                if (scanSettingsXml.MaximizeQualityOverSpeed)
                {
                    scanSettingsJava.ColorMode = "1";
                    // MaximizeQualityOverSpeed -> Use Black & White, or monochrome.
                }

                switch (scanSettingsXml.SideMode)
                {
                    case SideMode.Duplex:
                        scanSettingsJava.SideMode = "2"; // Two-sided scanning
                        break;
                    case SideMode.Simplex:
                        scanSettingsJava.SideMode = "1"; //One-sided scanning
                        break;
                    default:
                        scanSettingsJava.SideMode = "2"; // Two-sided scanning
                        break;
                }
                scanSettingsJava.ColorModeUserChangeable = scanSettingsXml.ColorModeUserChangeable;
                scanSettingsJava.ResolutionUserChangeable = scanSettingsXml.ResolutionUserChangeable;
                scanSettingsJava.SidesUserChangeable = scanSettingsXml.SidesUserChangeable;
                scanSettingsJava.PageSizeUserChangeable = scanSettingsXml.PageSizeUserChangeable;
            }
            else
            {
                //Default to grayscale, 200 dpi, two-sided, letter size
                scanSettingsJava.ColorMode = scanSettingsJava.ColorMode = "2";
                scanSettingsJava.HorizontalDpi = "200";
                scanSettingsJava.VerticalDpi = "200";
                scanSettingsJava.PaperSize = PaperSize.Letter.ToString();
                scanSettingsJava.SideMode = "2";
                scanSettingsJava.ColorModeUserChangeable = false;
                scanSettingsJava.ResolutionUserChangeable = false;
                scanSettingsJava.PageSizeUserChangeable = false;
                scanSettingsJava.SidesUserChangeable = false;
            }

            return scanSettingsJava;
        }

        /// <summary>
        /// Accepts any user id: the response always reports it valid and returns it unchanged as
        /// the correct-case name, without consulting the identity store.
        /// </summary>
        public JavaMfpValidateUserNameResponse ValidateUserID(JavaMfpValidateUserNameRequest postData)
        {
            Logger.Debug(CurrentUserLog + postData.User);

            var javaResponse = new JavaMfpValidateUserNameResponse
                {
                    Valid = true,
                    CorrectCaseUserName = postData.UserIDToValidate
                };

            return javaResponse;
        }

        /// <summary>
        /// Only logs the caller and returns a default response; no tracking data is stored.
        /// </summary>
        public JavaMfpResponse DocTracking(JavaMfpDocTrackingRequest postData)
        {
            Logger.Debug(CurrentUserLog + postData.User);

            var javaResponse = new JavaMfpResponse();

            return javaResponse;
        }

        /// <summary>
        /// Answers the device's start-of-job call without creating a transaction: it only checks
        /// system resources and echoes the job id. The transaction is created on the first submit,
        /// when Submit finds none and calls CreateTransaction.
        /// </summary>
        public JavaMfpStartScanJobResponse StartScanJob(JavaMfpStartScanJobRequest postData)
        {
            Logger.Debug(CurrentUserLog + postData.User);
            var serviceStatus = DordalixSystemResourceChecker.CheckSystemResources();
            if (serviceStatus.Code != (short)TASvrErrors.TA_SUCCESS)
            {
                using (DordalixThreadCultureSwitch.PushCulture(postData.Language, true))
                {
                    return new JavaMfpStartScanJobResponse()
                    {
                        Result = (short)TASvrErrors.TA_RegisterError,
                        ErrorMessage = LegacyService.MESSAGE_SERVER_UNREACHABLE_WARNING
                    };
                }
            }

            var javaResponse = new JavaMfpStartScanJobResponse
                {
                    JobID = postData.JobID
                };

            return javaResponse;
        }

        /// <summary>
        /// Inbox submissions share the Submit pipeline; note that Submit creates a missing
        /// transaction only for JavaMfpSendImagesRequest instances.
        /// </summary>
        [DordalixLegacyOperation]
        public JavaMfpResponse SubmitInbox(JavaMfpSendToInboxRequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            return Submit(request);
        }

        /// <summary>
        /// Image submissions in JSON form, with the image as Base64 text or, when called from
        /// SubmitImagesStream, as a stream.
        /// </summary>
        [DordalixLegacyOperation]
        public JavaMfpResponse SubmitImages(JavaMfpSendImagesRequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            return Submit(request);
        }

        /// <summary>
        /// Multipart variant of SubmitImages: the raw body is parsed into parts, the JSON part is
        /// deserialized into a JavaMfpSendImagesRequest, and the uploaded file becomes its
        /// ImageStream. Each uploaded file is buffered into a new MemoryStream and the
        /// EndFilePersistence handler keeps the latest, so with several files only the last one is
        /// submitted.
        /// </summary>
        [DordalixLegacyOperation]
        public JavaMfpResponse SubmitImagesStream(Stream package)
        {
            var request = (WebOperationContext.Current.IncomingRequest);
            MultipartStreamCreationDelegate onStartFilePersistenceHandler = foo => new MemoryStream();
            Stream fileStream = null;

            using (var multipartRequestParser = new MultipartRequestParser())
            {
                multipartRequestParser.StartFilePersistence += onStartFilePersistenceHandler;
                multipartRequestParser.EndFilePersistence += (parameter, stream) => { fileStream = stream; };

                multipartRequestParser.ParseMultiPartRequest(request, package);

                MultipartRequestParameter requestDataPart;
                multipartRequestParser.RequestParameters.TryGetValue(REQUEST_STREAM_METADATA, out requestDataPart);

                var javaMfpSendImagesRequest = JsonSerializerUtil.FromJsonDataContract<JavaMfpSendImagesRequest>(requestDataPart.Value);

                MultipartRequestParameter formFilePart;
                multipartRequestParser.RequestParameters.TryGetValue(REQUEST_STREAM_IMAGE, out formFilePart);

                javaMfpSendImagesRequest.ImageStream = fileStream;

                // Submission runs before the parser is disposed at the end of the using block.
                return SubmitImages(javaMfpSendImagesRequest);
            }
        }

        /// <summary>
        /// Picks the address recorded in the session: the IP the device reported, else the IP
        /// stored on the matching device record, else the remote endpoint address of the current
        /// WCF message. Any exception is swallowed and leaves the value found so far, which can be
        /// empty or null.
        /// </summary>
        private static string GetRemoteIPAddress(JavaMfpRequest request)
        {
            string retval = string.Empty;
            try
            {
                retval = request.DeviceIP;
                if (string.IsNullOrEmpty(retval))
                {
                    IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                    var device = DeviceService.DeviceLookup(deviceDao, DeviceConverter.Convert(request));
                    if (device != null)
                    {
                        retval = device.IPAddress;
                    }
                }
                if (string.IsNullOrEmpty(retval))
                {
                    RemoteEndpointMessageProperty endpoint = (RemoteEndpointMessageProperty)
                        OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];
                    if (endpoint != null && endpoint.Address != null)
                    {
                        retval = endpoint.Address;
                    }
                }
            }
            catch (Exception)
            {
            }
        
            return retval;
        }

        /// <summary>
        /// Overload used by CreateTransaction: no destination or shortcut is supplied, so both are
        /// resolved from the request's button.
        /// </summary>
        private StartTransactionResponse StartJob(JavaMfpSubmitRequest request)
        {
            return StartJob(request, null, null);
        }

        public StartTransactionResponse StartJob(JavaMfpSubmitRequest request, Destination destination, Shortcut shortcut)
        {
            return StartJob(request, destination, shortcut, false);
        }

        /// <summary>
        /// Creates the server transaction for a device scan job. The request must be a
        /// JavaMfpSendImagesRequest, since its ShortcutDestination supplies the button; the cast
        /// throws for any other type. Destination and shortcut are looked up only when both are
        /// null, and if neither is found the export package is still built without them. The scan
        /// job service response is returned unchanged, so callers must check ErrorCode.
        /// </summary>
        internal StartTransactionResponse StartJob(JavaMfpSubmitRequest request, Destination destination, Shortcut shortcut, bool calledFromRESTful)
        {
            // Legacy callers get a session from the request when none exists; with
            // calledFromRESTful the session already present is used, and it is dereferenced below
            // for the transaction name.
            if (DordalixSession.CurrentSession == null && !calledFromRESTful)
            {
                SetCurrentSession(request);
            }

            var requestSend = (JavaMfpSendImagesRequest)request;
            JavaShortcutDestination jsd = requestSend.ShortcutDestination;

            ClientButton button = DestinationServiceHelper.CreateClientButton(jsd.ButtonContext, jsd.ButtonID);

            if ((destination == null) && (shortcut == null))
            {
                destination = DestinationServiceHelper.GetDestination(button);
                shortcut = DestinationServiceHelper.GetShortcut(button);

                if ((shortcut == null) && (destination == null))
                {
                    Logger.Warn("Invalid shortcut/destination for JavaMfpSendImagesRequest. Probably connected MFP with stored images to a new DB that didn't have jobid/transaction. Creating dummy export settings.");
                }
            }

            // Export package for the current UI culture; the device's runtime index fields and the
            // current session are attached, and SkipVrs is set only when DeviceType equals the
            // exact name "Mobile".
            ExportPackage package = DestinationService.CreateExportPackage(destination, shortcut, Thread.CurrentThread.CurrentUICulture);

            package.RuntimeFields = GetRuntimeFields(jsd);
            package.Session = DordalixSession.CurrentSession;

            package.SkipVrs = request.DeviceType == DeviceType.Mobile.ToString();

            // DestinationID falls back to Guid.Empty and ShortcutID to null when not found;
            // ShortcutID takes the button's id rather than a value from the shortcut object. The
            // transaction name combines the session user and remote host name.
            var startTransactionRequest = new StartTransactionRequest
                {
                    JobMetadata = new TransactionMetadata()
                        {
                            UniqueID = request.JobID,
                            StartTime = DateTime.UtcNow,
                            IndexData = package,
                            DestinationID = destination == null ? Guid.Empty : destination.GlobalID,
                            ShortcutID = shortcut == null ? null : button.ButtonID,
                        },

                    TransactionName = NameFormat.MakeTransactionName(DordalixSession.CurrentSession.CurrentUserID, DordalixSession.CurrentSession.RemoteHostName)
                };

            // The scan job service wrapper is disposed right after the single call.
            using (var scanjobService = ServiceFactory.CreateScanJobService())
            {
                var scanJobService = scanjobService.Service;
                StartTransactionResponse response = scanJobService.StartTransaction(startTransactionRequest);
                return response;
            }
        }

        /// <summary>
        /// Reads the request stream into a byte array sized to its length, from its current
        /// position, and passes it to ScanSingleImage; a missing or empty stream gives null, which
        /// ScanSingleImage treats as no image.
        /// </summary>
        internal ScanPageResponse ScanSingleImageStream(JavaMfpSubmitRequest request, Transaction transaction, bool calledFromRESTful, Device device)
        {
            byte[] imageBytes = null;
            if ((request.ImageStream != null) && (request.ImageStream.Length > 0))
            {
                imageBytes = new byte[request.ImageStream.Length];
                request.ImageStream.Read(imageBytes, 0, imageBytes.Length);
            }

            return ScanSingleImage(request, transaction, imageBytes, calledFromRESTful, device);
        }
    
        /// <summary>
        /// Base64 variant: decodes request.Image, which throws FormatException on malformed text;
        /// null or empty text leaves the image null.
        /// </summary>
        internal ScanPageResponse ScanSingleImageBase64(JavaMfpSubmitRequest request, Transaction transaction, bool calledFromRESTful, Device device)
        {
            byte[] imageBytes = null;
            if (!string.IsNullOrEmpty(request.Image))
            {
                imageBytes = System.Convert.FromBase64String(request.Image);
            }

            return ScanSingleImage(request, transaction, imageBytes, calledFromRESTful, device);
        }

        /// <summary>
        /// Creates one page from a complete image unless the message repeats the last one.
        /// Duplicate detection by part number runs only for legacy calls, which also resolve the
        /// device themselves; RESTful callers pass their own device. With no image or a duplicate,
        /// a default ScanPageResponse is returned. The last CreatePage argument bypasses the volume
        /// licence only for legacy calls.
        /// </summary>
        internal ScanPageResponse ScanSingleImage(JavaMfpSubmitRequest request, Transaction transaction, byte[] image, bool calledFromRESTful, Device device)
        {
            bool isDuplicate = false;
            if (!calledFromRESTful)
            {
                device = LogUnexpectedMessagePartNumber(request, out isDuplicate);
            }
            var response = new ScanPageResponse();
            if (!isDuplicate && (image != null))
            {
                response = CreatePage(request, transaction, device, image, calledFromRESTful, !calledFromRESTful);
            }

            return response;
        }

        /// <summary>
        /// Entry for fragment uploads: makes sure the session has a remote host name, taken from
        /// the device's HostName or else its DeviceName, then defers to ScanPage. The device is
        /// looked up only when the caller passed none.
        /// </summary>
        internal ScanPageResponse ScanPartialPageImage(JavaMfpSubmitRequest request, Transaction transaction, bool isRESTful, Device device)
        {
            if (!isRESTful)
            {
                SetCurrentSession(request);
            }
            if (String.IsNullOrEmpty(DordalixSession.CurrentSession.RemoteHostName))
            {
                if (device == null)
                {
                    IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                    device = DeviceService.DeviceLookup(deviceDao, DeviceConverter.Convert(request));
                }
                if (device != null)
                {
                    DordalixSession.CurrentSession.RemoteHostName = (!String.IsNullOrEmpty(device.HostName) ? device.HostName : device.DeviceName);
                }
            }
            return ScanPage(request, transaction, isRESTful, device);
        }

        /// <summary>
        /// Wraps ScanPage in the device response shape: success maps to TA_SUCCESS and anything
        /// else to TA_RegisterError. RetryOk is set exactly when the scan failed, so the device may
        /// resend the message.
        /// </summary>
        internal JavaMfpResponse SendImage(JavaMfpSendImagesRequest request, Transaction transaction, bool calledFromRESTful, Device device)
        {
            var response = ScanPage(request, transaction, calledFromRESTful, device);

            var javaResponse = new JavaMfpResponse()
            {
                Result = (short)(response.ErrorCode == (int)ScanPageErrorCodes.ScanSuccess ? TASvrErrors.TA_SUCCESS : TASvrErrors.TA_RegisterError),
                ErrorMessage = response.ErrorMessage,
                DeviceIP = request.DeviceIP,
                RetryOk = response.ErrorCode != (int)ScanPageErrorCodes.ScanSuccess
            };

            return javaResponse;

        }

        /// <summary>
        /// Core handler for one device message. A page arrives whole (ImagePartNumber below 0) or
        /// as fragments numbered from 0; fragments are stored as partial pages. A message that
        /// carries a whole page, starts a new page (fragment 0) or ends the job first joins any
        /// fragments left from the previous page into a finished page. Legacy calls compare the
        /// message part number with the device's last recorded one to drop repeats. It returns
        /// CreatePage's response for whole pages and ScanSuccess otherwise; combine failures
        /// surface as exceptions.
        /// </summary>
        internal ScanPageResponse ScanPage(JavaMfpSubmitRequest request, Transaction transaction, bool isRESTful, Device device)
        {
            Logger.Debug("Received image {0}.{1}", request.PartNumber, request.ImagePartNumber);

            bool isDuplicate = false;
            if (!isRESTful)
            {
                device = LogUnexpectedMessagePartNumber(request, out isDuplicate);
            }

            if ((request.ImagePartNumber <= 0) || request.Done)
            {
                bool combinedPartialPages = false;

                // For a new message, earlier fragments are joined; if the transaction had no
                // documents, the join just created one, so the transaction is reloaded to see it.
                if (!isDuplicate)
                {
                    combinedPartialPages = CombinePartialPages(request, transaction, device, isRESTful);

                    if (combinedPartialPages && ((transaction.Documents == null) || (transaction.Documents.Count == 0)))
                    {
                        ITransactionDAO transactionDao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                        transaction = transactionDao.GetTransactionByUniqueID(transaction.UniqueID);
                    }
                }
                else
                {
                    // save partial pages first before combining back to pagelist...first exclude duplicate ones.
                    byte[] image = null;
                    // A repeated message is not joined; the fragment it carries is stored instead.
                    // Only non-negative part numbers are fragments, and when both Image and
                    // ImageStream are present the stream wins because it is read second.
                    if (!String.IsNullOrEmpty(request.Image) && (request.ImagePartNumber >= 0))
                    {
                        image = System.Convert.FromBase64String(request.Image);
                    }
                    if (request.ImageStream != null && request.ImageStream.Length > 0 && request.ImagePartNumber >= 0)
                    {
                        image = new byte[request.ImageStream.Length];
                        request.ImageStream.Read(image, 0, image.Length);
                    }
                    if (image != null)
                    {
                        SavePartialPage(request, transaction, device, image, isRESTful);
                    }
                }

                // Reloaded after any join so later steps, including CreatePage, see the document
                // built from the fragments.
                if (combinedPartialPages)
                {
                    ITransactionDAO transactionDao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                    transaction = transactionDao.GetTransactionByUniqueID(transaction.UniqueID);
                }
            }

            // Fragment sequence checks only run for in-progress messages that are not repeats.
            if (!request.Done && !request.Canceled && !request.Aborted && !isDuplicate)
            {
                LogUnexpectedPartialPageNumber(request, transaction);
            }

            // build real pages from request
            if ((!String.IsNullOrEmpty(request.Image) || (request.ImageStream != null)) && !isDuplicate)
            {
                byte[] image = null;
                // The stream takes precedence over Base64 text. It is rewound before reading and
                // disposed afterwards, so the request's stream cannot be read again after this
                // point.
                if (request.ImageStream != null)
                {
                    using (request.ImageStream)
                    {
                        image = new byte[request.ImageStream.Length];
                        request.ImageStream.Seek(0, SeekOrigin.Begin);
                        request.ImageStream.Read(image, 0, (int) request.ImageStream.Length);
                        request.ImageStream.Close();
                    }
                }
                else
                {
                    image = System.Convert.FromBase64String(request.Image);
                }
                
                // A negative fragment number means a complete page, created at once; otherwise the
                // bytes are stored as the next fragment and joined later.
                if (request.ImagePartNumber < 0)
                {
                    return CreatePage(request, transaction, device, image, isRESTful, !isRESTful);
                }
                SavePartialPage(request, transaction, device, image, isRESTful);
            }
            else
            {
                // A final message without an image resets this job's recorded part number to 0 on
                // the device record, for legacy calls only.
                if (request.Done || request.Canceled || request.Aborted)
                {
                    if (!isRESTful)
                    {
                        SaveMessagePartNumber(device, request.JobID, 0);
                    }
                }
            }

            return new ScanPageResponse { ErrorCode = (int)ScanPageErrorCodes.ScanSuccess };
        }

        /// <summary>
        /// Legacy overload used by Submit: not RESTful, and the device is resolved inside ScanPage.
        /// </summary>
        private ScanPageResponse ScanPage(JavaMfpSubmitRequest request, Transaction transaction)
        {
            return ScanPage(request,transaction, false, null);
        }

        /// <summary>
        /// Stores one fragment's bytes in the temporary blob store and records a PartialPage row
        /// pointing at the blob. The resource sits in the partials folder under the transaction's
        /// image resource and is named part.fragment with .tif when ImageType is 0 and .jpg
        /// otherwise; e.g. message 3, fragment 1, ImageType 0 gives "3.1.tif". For legacy calls the
        /// row and the device's last part number are committed together in one transaction context;
        /// RESTful calls insert the row without a context or part tracking.
        /// </summary>
        protected virtual void SavePartialPage(JavaMfpSubmitRequest request, Transaction transaction, Device device, byte[] image, bool isRESTful)
        {
            var localBlobStore = BlobStoreFactory.CreateBlobStore(BlobStoreFactory.IsSecure, true);
            String baseResource = DordalixPathUtil.GetImagesResourceIdentifier(transaction.GlobalID.ToString());
            var resourceIdentifier = Path.Combine(baseResource, PARTIAL_FOLDER, String.Format("{0}.{1}{2}", request.PartNumber, request.ImagePartNumber, request.ImageType == 0 ? ".tif" : ".jpg"));

            string blobIdentifier = null;
            // The blob is fully written and its handle closed before any row refers to it.
            using (var handle = localBlobStore.StoreBlob(BlobLocation.DORDALIXTempBlobStore, resourceIdentifier))
            {
                blobIdentifier = handle.BlobIdentifier.BlobIdentifier;
                handle.Stream.Write(image, 0, image.Length);
            }

            if (!isRESTful)
            {
                using (ITransactionContext tranContext = TransactionContextFactory.CreateTransactionContext())
                {
                    PartialPage partialPage = new PartialPage()
                    {
                        GlobalID = Guid.NewGuid(),
                        FileBlobIdentifier = blobIdentifier,
                        TransactionID = transaction.GlobalID,
                        MessageNumber = request.PartNumber,
                        ImagePartNumber = request.ImagePartNumber,
                    };

                    IPartialPageDAO partialPageDao = DAOClassFactory.DefaultClassFactory.GetPartialPageDAO();
                    partialPageDao.Insert(partialPage);

                    if (!isRESTful)
                    {
                        SaveMessagePartNumber(device, request.JobID, request.PartNumber);
                    }

                    tranContext.Commit();
                }
            }
            else
            {
                PartialPage partialPage = new PartialPage()
                {
                    GlobalID = Guid.NewGuid(),
                    FileBlobIdentifier = blobIdentifier,
                    TransactionID = transaction.GlobalID,
                    MessageNumber = request.PartNumber,
                    ImagePartNumber = request.ImagePartNumber,
                };

                IPartialPageDAO partialPageDao = DAOClassFactory.DefaultClassFactory.GetPartialPageDAO();
                partialPageDao.Insert(partialPage);
            }

            
        }

        /// <summary>
        /// Joins every stored fragment of the transaction into one page, hands it to a scan service
        /// and deletes the fragment rows. Returns true only when fragments existed and were joined.
        /// If the current message repeats a stored fragment, nothing is joined and false is
        /// returned; more than one stored fragment in that state is logged as an error. A failed
        /// scan throws DORDALIXException before the fragment rows are deleted.
        /// </summary>
        protected virtual bool CombinePartialPages(JavaMfpSubmitRequest request, Transaction transaction, Device device, bool isRESTful)
        {
            bool combinedPartialPages = false;

            bool isDuplicatePartialPage = false;
            if (isRESTful)
            {
                // RESTful checks match both part and fragment number and may first save the
                // request's final fragment; legacy checks match the part number only.
                isDuplicatePartialPage = RESTfulCheckDuplicateLastPart(request, transaction, device);
            }
            else
            {
                isDuplicatePartialPage = CheckDuplicateLastPart(request, transaction);
            }

            IPartialPageDAO partialPageDao = DAOClassFactory.DefaultClassFactory.GetPartialPageDAO();
            // Fragments are concatenated below in the order this query returns them.
            List<PartialPage> partials = partialPageDao.GetPartialsForTransaction(transaction.GlobalID);

            if (isDuplicatePartialPage)
            {
                if (partials.Count > 1)
                {
                    // Lists the stored message numbers for the log, e.g. "3, 3" when two fragments
                    // of message 3 remain.
                    var messagePartial = partials.Select(p => p.MessageNumber.ToString(CultureInfo.InvariantCulture));
                    string s = messagePartial.Aggregate((current, next) => current + ", " + next);
                    Logger.Error("Duplicate request to combine existing partial pages. Expected only one previous partial, but found {0}", s);
                }
            }
            else
            {
                if (partials.Count > 0)
                {
                    PageCollection pages = GetOrCreatePageCollection(request, transaction);
                    var localBlobStore = BlobStoreFactory.CreateBlobStore(BlobStoreFactory.IsSecure, true);
                    ScanPageRequest scanRequest = new ScanPageRequest();
                    scanRequest.ID = Guid.NewGuid().ToString();
                    scanRequest.TransactionID = request.JobID;
                    scanRequest.PageCollectionID = pages.GlobalID.ToString();
                    scanRequest.FileExtension = request.GetFileExtension();
                    // The volume licence is bypassed for legacy calls, as in CreatePage.
                    scanRequest.BypassVolumeLicense = !isRESTful;

                    // Outside TaldeRo the fragments are copied byte for byte into one temporary
                    // blob named partial plus the extension of the first fragment's resource.
                    if (!DordalixEnvironment.IsTaldeRo)
                    {
                        string baseResourceIdentifier = partials[0].FileBlobIdentifier;
                        var blobId = localBlobStore.ParseBlobIdentifier(baseResourceIdentifier);
                        var ext = Path.GetExtension(blobId.ResourceIdentifier);
                        var resourceIdentifier = Path.Combine("images", transaction.GlobalID.ToString(), PARTIAL_FOLDER, String.Format("{0}{1}", "partial", ext));
                        using (var concatStreamHandle = localBlobStore.StoreBlob(BlobLocation.DORDALIXTempBlobStore, resourceIdentifier))
                        {
                            foreach (PartialPage p in partials)
                            {
                                using (var readerHandle = localBlobStore.ReadBlob(p.FileBlobIdentifier))
                                {
                                    readerHandle.Stream.CopyTo(concatStreamHandle.Stream);
                                }
                            }

                            // OwnsStream is cleared before the concatenated stream is handed over
                            // as PageContent, and the position is reset so the service reads from
                            // the first byte.
                            concatStreamHandle.OwnsStream = false;
                            concatStreamHandle.Stream.Position = 0;

                            scanRequest.PageContent = concatStreamHandle.Stream;

                            // Page creation and deletion of the fragment rows share one
                            // transaction context, so the rows are deleted only after a successful
                            // scan and commit.
                            using (ITransactionContext tranContext = TransactionContextFactory.CreateTransactionContext())
                            {
                                using (var service = ServiceFactory.CreateScanJobService())
                                {
                                    var scanJobService = service.Service;
                                    var response = scanJobService.ScanPage(scanRequest);
                                    if (response.ErrorCode != (int)ScanPageErrorCodes.ScanSuccess)
                                    {
                                        throw new DORDALIXException(response.ErrorMessage);
                                    }

                                    partialPageDao.DeleteByTransactionID(transaction.GlobalID);
                                    tranContext.Commit();
                                }
                            }

                            // Temporary blobs and directories are removed only after the commit;
                            // if the scan throws, fragments and the concatenated blob stay where
                            // they are.
                            CleanupTempPartialFileBlobs(localBlobStore, concatStreamHandle, partials);
                        }
                    }
                    else
                    {
                        // In TaldeRo the fragments are committed as a chunk blob keyed by the
                        // transaction id followed by the first document's current page count, or 0
                        // when there is no document. Example: a transaction whose first document
                        // already has 4 pages uses its id followed by "4".
                        var productionBatchPathAndCurrentPageIndex = string.Empty;

                        if (transaction.Documents.Count == 0)
                        {
                            var sessionGuid = transaction.GlobalID;
                            productionBatchPathAndCurrentPageIndex = sessionGuid.ToString() + 0;
                        }
                        else
                        {
                            productionBatchPathAndCurrentPageIndex = transaction.GlobalID + transaction.Documents[0].Pages.Count.ToString();
                        }

                        // Item1 and Item2 of the commit result are passed with the page collection
                        // to the TaldeRo scan service.
                        var pbInfo = localBlobStore.CommitChunkBlob(productionBatchPathAndCurrentPageIndex, request.GetFileExtension(), true);

                        var taldeRoScanJobService = new TaldeRoScanJobService();

                        using (ITransactionContext tranContext = TransactionContextFactory.CreateTransactionContext())
                        {
                            var response = taldeRoScanJobService.ScanPage(scanRequest, pages, pbInfo.Item1, pbInfo.Item2);

                            if (response.ErrorCode != (int)ScanPageErrorCodes.ScanSuccess)
                            {
                                throw new DORDALIXException(response.ErrorMessage);
                            }

                            partialPageDao.DeleteByTransactionID(transaction.GlobalID);
                            tranContext.Commit();
                        }
                    }

                    combinedPartialPages = true;
                }
            }

            return combinedPartialPages;
        }

        // Assume that the part number does match most recent, as this is for exceptional cases only
        private bool CheckDuplicateLastPart(JavaMfpSubmitRequest request, Transaction transaction)
        {
            IPartialPageDAO partialPageDao = DAOClassFactory.DefaultClassFactory.GetPartialPageDAO();
            var partials = partialPageDao.GetPartialsForTransaction(transaction.GlobalID);
            var isDuplicatePartialPage = false;
            foreach (var partialPage in partials)
            {                
                if (request.PartNumber == partialPage.MessageNumber)
                {
                    isDuplicatePartialPage = true;
                    break;
                }
            }
            return isDuplicatePartialPage;
        }

        /// <summary>
        /// RESTful duplicate test that matches both message and fragment number. When the request
        /// is not a duplicate but is a final message still carrying a fragment (fragment at least 0
        /// and Done), that fragment is saved first and then cleared from the request, so the join
        /// includes it and ScanPage does not store it a second time.
        /// </summary>
        private bool RESTfulCheckDuplicateLastPart(JavaMfpSubmitRequest request, Transaction transaction, Device device)
        {
            IPartialPageDAO partialPageDao = DAOClassFactory.DefaultClassFactory.GetPartialPageDAO();
            var partials = partialPageDao.GetPartialsForTransaction(transaction.GlobalID);
            var isDuplicatePartialPage = false;
            foreach (var partialPage in partials)
            {
                if (request.PartNumber == partialPage.MessageNumber && request.ImagePartNumber == partialPage.ImagePartNumber)
                {
                    isDuplicatePartialPage = true;
                    break;
                }
            }
            if (!isDuplicatePartialPage)
            {
                if ((request.Image != null || request.ImageStream != null) && request.ImagePartNumber >= 0 && request.Done)
                {
                    byte[] image = null;
                    if (request.Image != null)
                    {
                        image = System.Convert.FromBase64String(request.Image);
                    }
                    else if (request.ImageStream != null)
                    {
                        image = new byte[request.ImageStream.Length];
                        request.ImageStream.Read(image, 0, image.Length);
                    }
                    SavePartialPage(request, transaction, device, image, true);
                    request.Image = null;
                    request.ImageStream = null;
                }
            }
            return isDuplicatePartialPage;
        }

        /// <summary>
        /// Legacy overload of CombinePartialPages.
        /// </summary>
        protected virtual bool CombinePartialPages(JavaMfpSubmitRequest request, Transaction transaction, Device device)
        {
            return CombinePartialPages(request, transaction, device, false);
        }

        /// <summary>
        /// Sends one complete image to the scan job service as a new page in the page collection of
        /// the transaction's first document, creating the collection when needed. For legacy calls
        /// the scan and the device part-number update are committed together; RESTful calls skip
        /// both the context and part tracking. The service response is returned as is, so a failed
        /// scan is reported rather than thrown.
        /// </summary>
        private ScanPageResponse CreatePage(JavaMfpSubmitRequest submitRequest, Transaction transaction, Device device, byte[] image, bool isRESTful, bool bypassVolumeLicense = true)
        {
            PageCollection pages = GetOrCreatePageCollection(submitRequest, transaction);

            MemoryStream pageBytes = new MemoryStream(image);

            ScanPageRequest request = new ScanPageRequest();
            request.ID = Guid.NewGuid().ToString();
            request.PageContent = pageBytes;
            request.PageCollectionID = pages.GlobalID.ToString();
            request.TransactionID = submitRequest.JobID;
            request.FileExtension = submitRequest.GetFileExtension();
            request.BypassVolumeLicense = bypassVolumeLicense;

            if (!isRESTful)
            {
                using (ITransactionContext context = TransactionContextFactory.CreateTransactionContext())
                {
                    using (var service = ServiceFactory.CreateScanJobService())
                    {
                        var scanJobService = service.Service;
                        var response = scanJobService.ScanPage(request);
                        if (!isRESTful)
                        {
                            SaveMessagePartNumber(device, submitRequest.JobID, submitRequest.PartNumber);
                        }
                        context.Commit();
                        return response;
                    }
                }
            }
            using (var service = ServiceFactory.CreateScanJobService())
            {
                var scanJobService = service.Service;
                var response = scanJobService.ScanPage(request);
                return response;
            }
        }

        /// <summary>
        /// Reuses the page collection of the transaction's first document; later documents are
        /// never considered. When the transaction is null, has no documents, or the lookup returns
        /// null, a new collection is created for the job id with the request's document note.
        /// </summary>
        protected static PageCollection GetOrCreatePageCollection(JavaMfpSubmitRequest submitRequest, Transaction transaction)
        {
            var documentId = "";
            PageCollection pages = null;
            if ((transaction != null) && (transaction.Documents != null) && (transaction.Documents.Count > 0))
            {
                documentId = transaction.Documents[0].GlobalID.ToString();
                pages = ScanJobService.GetPageCollection(documentId);
            }

            if (pages == null)
            {
                pages = ScanJobService.CreatePageCollection(submitRequest.JobID, submitRequest.DocumentNote);
            }

            return pages;
        }

        /// <summary>
        /// Looks up the device and compares the message part number with the last one recorded for
        /// this job in the device options. The same number as last marks a duplicate, the next
        /// number is normal, and any other number is logged, as a warning when it restarts at 1 and
        /// as an error otherwise. Example: last recorded 4; part 4 is a duplicate, 5 is expected, 1
        /// logs a warning and 7 an error. Without a device record nothing is checked and
        /// isDuplicate stays false.
        /// </summary>
        protected Device LogUnexpectedMessagePartNumber(JavaMfpSubmitRequest request, out bool isDuplicate)
        {
            isDuplicate = false;
            var device = GetDevice(request);
            if (device != null)
            {
                // A null deserialization result is replaced by a fresh DeviceOptionsXml, so a
                // device without options behaves like one with no parts recorded.
                DeviceOptionsXml deviceOptions = XmlSerializerUtil.FromXmlDataContract<DeviceOptionsXml>(device.Options) ?? new DeviceOptionsXml();

                // Non-positive part numbers are logged but never marked as duplicates.
                if (request.PartNumber <= 0)
                {
                    Logger.Error("Unexpected request order. Expected a positive value, but got request part {0}.", request.PartNumber);
                }

                if (request.PartNumber > 0)
                {
                    int lastPart = deviceOptions.getLastScanPageRequestPartNumber(request.JobID);
                    if (request.PartNumber == lastPart)
                    {
                        isDuplicate = true;
                        Logger.Warn("Duplicate request in job {2}. Expected request part {0}, but got request part {1}.",
                            lastPart + 1, request.PartNumber, request.JobID);
                    }
                    else if (request.PartNumber != (lastPart + 1))
                    {
                        if (request.PartNumber == 1)
                        {
                            Logger.Warn("Unexpected request order in job {2}. Expected request part {0}, but got request part {1}. User may have canceled the scan job",
                                lastPart + 1, request.PartNumber, request.JobID);
                        }
                        else
                        {
                            Logger.Error("Unexpected request order in job {2}. Expected request part {0}, but got request part {1}.",
                                lastPart + 1, request.PartNumber, request.JobID);
                        }
                    }
                }
            }
            return device;
        }

        /// <summary>
        /// Finds the device by unique id, then by MAC address; exceptions from either lookup are
        /// swallowed and treated as not found, so the result can be null.
        /// </summary>
        protected Device GetDevice(JavaMfpSubmitRequest request)
        {
            IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
            Device device = null;
            if (!String.IsNullOrEmpty(request.DeviceID))
            {
                try
                {
                    device = deviceDao.GetDeviceByUniqueID(request.DeviceID);
                }
                catch { }
            }

            if ((device == null) && (!String.IsNullOrEmpty(request.DeviceMac)))
            {
                try
                {
                    device = deviceDao.GetDeviceByMACAddress(request.DeviceMac);
                }
                catch { }
            }

            return device;
        }

        /// <summary>
        /// Records partNumber as the last message part of the job in the device's options XML. The
        /// device is refreshed from the store before its options are read so the update starts from
        /// the current options, then the options are re-serialized and committed. A null device
        /// does nothing. Writing 0 makes LogUnexpectedMessagePartNumber expect part 1 next for that
        /// job.
        /// </summary>
        internal static void SaveMessagePartNumber(Device device, String jobId, int partNumber)
        {
            IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
            if (device != null)
            {
                using (ITransactionContext tranContext = TransactionContextFactory.CreateTransactionContext())
                {
                    deviceDao.Refresh(device);

                    DeviceOptionsXml deviceOptions = XmlSerializerUtil.FromXmlDataContract<DeviceOptionsXml>(device.Options) ?? new DeviceOptionsXml();
                    deviceOptions.setLastScanPageRequestPartNumber(jobId, partNumber);

                    device.Options = XmlSerializerUtil.ToXmlDataContract<DeviceOptionsXml>(deviceOptions);
                    tranContext.Commit();
                    Logger.Info("JobID: {0}, partNumber: {1}", jobId, partNumber);
                }
            }
        }

        /// <summary>
        /// Checks the fragment number against the count of fragments already stored, since
        /// fragments are numbered from 0: two stored fragments expect ImagePartNumber 2. Whole-page
        /// messages (-1) are not checked, anything below -1 is logged as an error, and nothing is
        /// ever rejected.
        /// </summary>
        protected virtual void LogUnexpectedPartialPageNumber(JavaMfpSubmitRequest request, Transaction transaction)
        {
            IPartialPageDAO partialDao = DAOClassFactory.DefaultClassFactory.GetPartialPageDAO();

            List<PartialPage> partials = partialDao.GetPartialsForTransaction(transaction.GlobalID);
            var nextPogoPart = partials.Count;

            if (request.ImagePartNumber < -1)
            {
                Logger.Error("Unexpected partial page sequence. Expected -1 or greater, but got partial {0}.", request.PartNumber);
                return;
            }

            if (request.ImagePartNumber >= 0 && nextPogoPart != request.ImagePartNumber)
            {
                Logger.Error("Unexpected partial page sequence. Expected part number {0}, but got part number {1}.", nextPogoPart, request.ImagePartNumber);
            }
        }

        /// <summary>
        /// Deletes every fragment blob and the concatenated blob, then removes the partials
        /// directory and its parent only when they contain no files. A directory still holding
        /// files is left in place and an error is logged.
        /// </summary>
        private static void CleanupTempPartialFileBlobs(IBlobStore blobStore, IBlobHandle outputHandle, IEnumerable<PartialPage> partials)
        {
            foreach (var partial in partials)
            {
                blobStore.DeleteBlob(partial.FileBlobIdentifier);
            }

            blobStore.DeleteBlob(outputHandle.BlobIdentifier.BlobIdentifier);

            DirectoryInfo tempDir = new DirectoryInfo(blobStore.GetBlobStoreDirectory(outputHandle.BlobIdentifier.BlobIdentifier));
            if (tempDir.Exists && tempDir.GetFiles().Length == 0)
            {
                tempDir.Delete(false);
            }
            else
            {
                Logger.Error("Problem cleaning up temporary partial file directory: " + tempDir.FullName);
            }

            // The parent is the transaction's temporary directory; it is only removed once the
            // partials directory is gone and it holds no files.
            DirectoryInfo tempTransactionDir = tempDir.Parent;
            if (tempTransactionDir != null && tempTransactionDir.Exists && tempTransactionDir.GetFiles().Length == 0)
            {
                tempTransactionDir.Delete(false);
            }
            else
            {
                Logger.Error("Problem cleaning up parent temporary partial file directory: " + tempDir.FullName);
            }
        }

        /// <summary>
        /// Finishes a job. Legacy calls rebuild the session and reset the device's part number for
        /// the job to 0. Outside TaldeRo, a canceled or aborted job with an existing transaction is
        /// queued for deletion and reported as success without retry; every other case goes to
        /// EndTransaction on the scan job service.
        /// </summary>
        internal JavaMfpResponse EndJob(JavaMfpSubmitRequest request, Transaction transaction, bool calledFromRESTful)
        {
            if (!calledFromRESTful)
            {
                SetCurrentSession(request);
            }

            if (!calledFromRESTful)
            {
                SaveMessagePartNumber(GetDevice(request), request.JobID, 0);
            }

            if (!DordalixEnvironment.IsTaldeRo && transaction != null)
            {
                if (request.Canceled || request.Aborted)
                {
                    ScheduleTransactionDeletion(transaction);

                    return new JavaMfpResponse()
                        {
                            Result = (short) TASvrErrors.TA_SUCCESS,
                            ErrorMessage = string.Empty,
                            DeviceIP = request.DeviceIP,
                            RetryOk = false
                        };
                }
            }

            return EndJob(request);
        }

        /// <summary>
        /// Deletion is queued on the scheduler rather than done inside the request.
        /// </summary>
        public static void ScheduleTransactionDeletion(Transaction transaction)
        {
            QueueScheduler.Instance.ScheduleTransactionDeletion(transaction);
        }

        /// <summary>
        /// Ends the transaction on the scan job service with job, device, cancel and abort flags,
        /// abort reason and locale. The device's index fields and the shortcut's button are added
        /// only for a JavaMfpSendImagesRequest with a shortcut. An error message from the service
        /// becomes TA_RegisterError with RetryOk set; otherwise a default response is returned.
        /// </summary>
        private JavaMfpResponse EndJob(JavaMfpSubmitRequest request)
        {
            using (var scanjobService = ServiceFactory.CreateScanJobService())
            {
                var scanJobService = scanjobService.Service;
                IList<JavaIndexField> fields = new List<JavaIndexField>();

                if (request is JavaMfpSendImagesRequest)
                {
                    var sendImagesRequest = (JavaMfpSendImagesRequest)request;
                    // A shortcut whose IndexFields is null leaves fields null, which the count
                    // check below treats as no fields.
                    fields = (sendImagesRequest.ShortcutDestination != null) ? sendImagesRequest.ShortcutDestination.IndexFields : fields;
                }

                var endTransactionRequest = new EndTransactionRequest
                    {
                        TransactionUniqueID = request.JobID,
                        DeviceID = request.DeviceID,
                        SourceType = SourceType.Client,
                        Canceled = request.Canceled,
                        DeviceInfo = DeviceConverter.Convert(request),
                        Aborted = request.Aborted,
                        AbortedReason = request.AbortReason,
                        Locale = request.Language,
                    };

                if ((fields != null) && (fields.Count > 0))
                {
                    endTransactionRequest.Fields = Administrative.Helpers.AdminDestinationFieldHelper.Instance.Convert(ConvertJavaIndexFields(fields));
                }

                if (request is JavaMfpSendImagesRequest && ((JavaMfpSendImagesRequest)request).ShortcutDestination != null)
                {
                    var sendImagesRequest = (JavaMfpSendImagesRequest)request;

                    var client = DestinationServiceHelper.CreateClientButton(sendImagesRequest.ShortcutDestination.ButtonContext, sendImagesRequest.ShortcutDestination.ButtonID);
                    endTransactionRequest.ButtonContext = client.ButtonContext;
                    endTransactionRequest.ShortcutUniqueID = client.ButtonID;
                }

                var response = scanJobService.EndTransaction(endTransactionRequest);

                var javaResponse = new JavaMfpResponse();

                if (!String.IsNullOrEmpty(response.ErrorMessage))
                {
                    javaResponse.ErrorMessage = response.ErrorMessage;
                    javaResponse.RetryOk = true;
                    javaResponse.Result = (short)TASvrErrors.TA_RegisterError;
                }
                
                return javaResponse;
            }
        }

        /// <summary>
        /// Maps the request's Done, Canceled and Aborted flags and abort reason to a job history
        /// status.
        /// </summary>
        public static StatusType GetHistoryStatus(JavaMfpSubmitRequest request)
        {
            return ScanJobService.GetHistoryStatus(request.Done, request.Canceled, request.Aborted, request.AbortReason);
        }

        /// <summary>
        /// Makes sure a finished job (Done, Canceled or Aborted) has a job history entry; nothing
        /// is written when one exists already. Without a transaction a standalone entry is built
        /// from the request, otherwise the transaction is logged. Errors are logged and swallowed
        /// so history problems never change the device response.
        /// </summary>
        private void LogMissingJobHistoryLog(Transaction transaction, JavaMfpSubmitRequest request)
        {
            try
            {
                if (request.Done || request.Canceled || request.Aborted)
                {
                    IJobHistoryDAO historyDao = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                    JobHistory jobHistory = historyDao.GetByJobUniqueID(request.JobID);
                    if (jobHistory == null)
                    {
                        if (transaction == null)
                        {
                            Logger.Info("No transaction on finishing request, create a non-transaction JobHistoryLog");
                            LogToJobHistoryLog(request);
                        }
                        else
                        {
                            ScanJobService.LogToJobHistoryLog(request.DeviceID, GetHistoryStatus(request), transaction);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Do not throw for logging errors
                Logger.Error(ex, "Failed to log finishing request to JobHistoryLog");
            }
        }

        /// <summary>
        /// Writes a history entry for a job that never got a transaction, using the
        /// transaction-style name of session user and host as user name. For send-images requests
        /// the destination id and shortcut name are filled when found, and the type is MFPInbox for
        /// Start-context buttons and Unknown otherwise; other requests keep MFP. The source is
        /// Client when DeviceType is the exact name "Mfp" and TaxStation for anything else; the
        /// page count is 0 and a new GUID fills the third argument.
        /// </summary>
        private static void LogToJobHistoryLog(JavaMfpSubmitRequest request)
        {
            string documentSetUserName = NameFormat.MakeTransactionName(DordalixSession.CurrentSession.CurrentUserID, DordalixSession.CurrentSession.RemoteHostName);
            string destinationName = null;
            Guid destinationId = Guid.Empty;

            JobHistoryType jobHistoryType = JobHistoryType.MFP;
            if (request is JavaMfpSendImagesRequest)
            {
                var sendImagesRequest = (JavaMfpSendImagesRequest)request;
                JavaShortcutDestination jsd = sendImagesRequest.ShortcutDestination;
                var button = new ClientButton {ButtonContext = jsd.ButtonContext, ButtonID = jsd.ButtonID};

                jobHistoryType = button.ButtonContext == (long)DordalixDestinationContext.Start
                                     ? JobHistoryType.MFPInbox
                                     : JobHistoryType.Unknown;

                Destination destination = DestinationServiceHelper.GetDestination(button);
                if (destination != null)
                {
                    destinationId = destination.GlobalID;
                }

                Shortcut shortcut = DestinationServiceHelper.GetShortcut(button);
                if (shortcut != null)
                {
                    destinationName = shortcut.Name;
                }
            }

            ScanJobService.LogToJobHistoryLog(request.JobID, documentSetUserName, Guid.NewGuid(), request.DeviceID, 0, destinationName, destinationId,
                GetHistoryStatus(request), documentSetUserName, jobHistoryType, request.DeviceType == ((DeviceType)DeviceType.Mfp).ToString() ? SourceType.Client : SourceType.TaxStation, DateTime.Now, "");
        }

        /// <summary>
        /// Starts a job and loads the new transaction by the unique id the service returned. A
        /// failed start throws a retryable DORDALIXBaseException with TA_RegisterError, which
        /// Submit turns into a device response.
        /// </summary>
        private Transaction CreateTransaction(JavaMfpSubmitRequest request)
        {
            StartTransactionResponse serverResponse = StartJob(request);

            if (serverResponse.ErrorCode != (int)ScanPageErrorCodes.ScanSuccess)
            {
                throw new DORDALIXBaseException(serverResponse.ErrorMessage) { CanRetry = true, ErrorCode = (int)TASvrErrors.TA_RegisterError };
            }

            ITransactionDAO transactionDao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var transaction = transactionDao.GetTransactionByUniqueID(serverResponse.TransactionUniqueID);
            return transaction;
        }

        /// <summary>
        /// Shared pipeline for device submissions. After the session and its host name are set, the
        /// transaction is loaded by job id; a missing one is created for image requests, except for
        /// final messages with nothing to store, which are simply acknowledged. Final messages
        /// store any last page, apply the device's page selection and end the job; other messages
        /// just store their page. Job history is checked afterwards unless an exception escaped.
        /// </summary>
        private JavaMfpResponse Submit(JavaMfpSubmitRequest request)
        {
            SetCurrentSession(request);

            // The host name comes from the device record, preferring HostName and falling back to
            // DeviceName; transaction names and history entries use it.
            if (string.IsNullOrEmpty(DordalixSession.CurrentSession.RemoteHostName))
            {
                IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                var device = DeviceService.DeviceLookup(deviceDao, DeviceConverter.Convert(request));
                if (device != null)
                {
                    DordalixSession.CurrentSession.RemoteHostName = (!string.IsNullOrEmpty(device.HostName) ? device.HostName : device.DeviceName);
                }
            }

            ITransactionDAO transactionDao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            Transaction transaction = transactionDao.GetTransactionByUniqueID(request.JobID);

            // Records whether an exception left the try block, so the finally block skips history
            // logging while the exception is rethrown unchanged.
            bool exceptionCaught = false;
            try
            {
                //  It is possible that no startjob was paired with the a new transaction, so create one just like in the startjob scenario
                if (transaction == null)
                {
                    if (request is JavaMfpSendImagesRequest)
                    {
                        if (request.Done || request.Canceled || request.Aborted)
                        {
                            // In TaldeRo, a canceled or aborted job without a transaction is
                            // terminated with the device's index fields, an email notification
                            // with the abort reason is sent for the current user, and success is
                            // returned without retry.
                            if (DordalixEnvironment.IsTaldeRo)
                            {
                                if (request.Aborted || request.Canceled )
                                {
                                    IList<JavaIndexField> indexFields = null;

                                    if ((((JavaMfpSendImagesRequest)request).ShortcutDestination != null) &&
                                        (((JavaMfpSendImagesRequest) request).ShortcutDestination.IndexFields != null))
                                    {
                                        // Index fields stay null when the request has no shortcut
                                        // or the shortcut has no fields.
                                        indexFields = ((JavaMfpSendImagesRequest) request).ShortcutDestination.IndexFields;
                                    }

                                    TaldeRoScanJobService.TerminateJob(indexFields);
                                    TaldeRoScanJobService.SendEmailNotification(DordalixSession.CurrentUserId,request.AbortReason, indexFields);

                                    return new JavaMfpResponse()
                                               {
                                                   Result = (short) TASvrErrors.TA_SUCCESS,
                                                   ErrorMessage = string.Empty,
                                                   DeviceIP = request.DeviceIP,
                                                   RetryOk = false
                                               };
                                }
                            }

                            // This only happens when stored images are on MFP and it is connected to a new server
                            if ((request.Image == null && request.ImageStream == null) || request.Canceled || request.Aborted)
                            {
                                // Just return SUCCESS.  The doc won't end up anywhere since there is no transaction to work with.
                                Logger.Warn("Null transaction for JavaMfpSendImagesRequest w/ Done flag set. No images in request. Ignoring and returning success status to MFP.");
                                return new JavaMfpResponse()
                                    {
                                        Result = (short) TASvrErrors.TA_SUCCESS,
                                        ErrorMessage = string.Empty,
                                        DeviceIP = request.DeviceIP,
                                        RetryOk = false
                                    };
                            }

                            Logger.Warn("Null transaction for JavaMfpSendImagesRequest w/ Done flag set. Probably connected MFP with stored images to a new DB that didn't have jobid/transaction. Making dummy transaction.");
                        }

                        // It is possible the startjob request was sent as an older version (background send), so create the transaction now.
                        try
                        {
                            // Requests that are not JavaMfpSendImagesRequest skip creation and
                            // continue with a null transaction.
                            transaction = CreateTransaction(request);
                        }
                        catch (DORDALIXBaseException ex)
                        {
                            Logger.Warn(ex);
                            var response = new JavaMfpResponse
                            {
                                RetryOk = ex.CanRetry,
                                Result = (short)TASvrErrors.TA_RegisterError,
                                ErrorMessage = ex.Message,
                                DeviceIP = request.DeviceIP
                            };
                            return response;
                        }
                    }
                }

                if (request.Done || request.Canceled || request.Aborted)
                {
                    // A Done message may still carry the last image, so it goes through ScanPage
                    // first; a positive error code stops the job and asks the device to retry.
                    if (!request.Canceled && !request.Aborted)
                    {
                        var scanResponse = ScanPage(request, transaction);
                        if (scanResponse.ErrorCode > 0)
                        {
                            var response = new JavaMfpResponse
                            {
                                Result = (short)TASvrErrors.TA_RegisterError,
                                ErrorMessage = scanResponse.ErrorMessage,
                                DeviceIP = request.DeviceIP,
                                RetryOk = true
                            };
                            return response;
                        }
                    }

                    // PageList holds the 1-based positions of the pages to keep, separated by
                    // commas; every page whose position is absent is deleted. Entries are compared
                    // as exact strings, so "1,3" with four pages deletes pages 2 and 4, while an
                    // entry written as " 3" would not match.
                    if (!String.IsNullOrEmpty(request.PageList))
                    {
                        // We actually need to have all the pageNumbers here knowing the GUIDs to delete.

                        PageCollection pages = ScanJobService.GetPageCollectionByTransactionId(transaction.GlobalID);

                        var pageList = new List<string>(request.PageList.Split(','));

                        IPageDAO pageDao = DAOClassFactory.DefaultClassFactory.GetPageDAO();

                        var pageIndex = 1;
                        foreach (Page p in pages.Pages)
                        {
                            // Pages are numbered by their order in the collection, starting at 1.
                            if (!pageList.Contains((pageIndex++).ToString()))
                            {
                                pageDao.Delete(p);
                            }
                        }

                        //Redo query for page delta
                        pages = ScanJobService.GetPageCollectionByTransactionId(transaction.GlobalID);

                        if (pages.Pages.Count == 0)
                        {
                            // Special case for empty 'selected' pages.  For non-TA, mark canceled, if for TA, continue
                            if (!DordalixEnvironment.IsTaldeRo || !Galtarix.DORDALIX.DataStorage.Settings.SystemSettings.isAllowedEmptySubmit(request.DeviceVendor))
                            {
                                // Marking the request canceled routes EndJob to its cancel
                                // handling; outside TaldeRo that queues the transaction for
                                // deletion.
                                request.Canceled = true;
                            }
                        }

                        // Reloaded so EndJob sees the transaction after the page deletions.
                        transaction = transactionDao.GetTransactionByUniqueID(transaction.UniqueID);
                    }

                    try
                    {
                        // Called as a legacy end, so EndJob rebuilds the session and resets the
                        // device's part number for the job.
                        return EndJob(request, transaction, false);
                    }
                    catch (DORDALIXBaseException ex)
                    {
                        var response = new JavaMfpResponse
                        {
                            RetryOk = ex.CanRetry,
                            Result = (short)TASvrErrors.TA_RegisterError,
                            ErrorMessage = ex.Message,
                            DeviceIP = request.DeviceIP
                        };
                        return response;
                    }
                }
                else
                {
                    // Intermediate message: the page or fragment is stored and RetryOk is always
                    // set, so a failed message may be resent; ErrorCode 0 means success.
                    var scanResponse = ScanPage(request, transaction);
                    var response = new JavaMfpResponse
                    {
                        Result = scanResponse.ErrorCode == 0 ? (short)TASvrErrors.TA_SUCCESS : (short)TASvrErrors.TA_RegisterError,
                        ErrorMessage = scanResponse.ErrorMessage,
                        DeviceIP = request.DeviceIP,
                        RetryOk = true
                    };
                    return response;
                }

            }
            catch (Exception)
            {
                exceptionCaught = true;
                throw;
            }
            finally
            {
                if (!exceptionCaught)
                {
                    LogMissingJobHistoryLog(transaction, request);
                }
            }
        }

        /// <summary>
        /// Converts the device's index fields into destination fields for the export package; null
        /// IndexFields gives an empty list, and a null entry becomes a null element.
        /// </summary>
        private List<DestinationField> GetRuntimeFields(JavaShortcutDestination javaShortcutDestination)
        {
            List<DestinationField> retVal = new List<DestinationField>();
            IList<JavaIndexField> javaIndexFields = javaShortcutDestination.IndexFields;
            if (javaIndexFields != null)
            {
                foreach (JavaIndexField jif in javaIndexFields)
                {
                    retVal.Add(ConvertJavaIndexField(jif));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Password login: no password bypass and no directory attribute map.
        /// </summary>
        public JavaMfpUserAuthResponse Authenticate(JavaMfpUserAuthRequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            return Authenticate(request, false, null);
        }

        /// <summary>
        /// Single sign-on login. Only devices whose profile allows logon (for unknown devices, the
        /// default profile) are considered, and JavaDeviceSSOUtil must validate the bypass. In
        /// TaldeRo with MFP single sign-on disabled the login is refused. Otherwise the user name
        /// becomes the SSO user, the password is cleared, and the user is resolved without a
        /// password check. Every refusal returns TA_LogonError with an empty shortcut list.
        /// </summary>
        public JavaMfpUserAuthResponse AuthenticateSSO(JavaMfpUserAuthSSORequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            if (GetDeviceProfileSupportsLogin(request))
            {
                bool bypassPassword = JavaDeviceSSOUtil.ValidateSSOBypass(request);

                if (bypassPassword)
                {
                    if (SettingsManager.Instance.DordalixSystem.IsMfpSingleSignOnDisabled && DordalixEnvironment.IsTaldeRo)
                    {

                        return new JavaMfpUserAuthResponse()
                        {
                            CorrectCaseUserName = request.User,
                            Shortcuts = new List<JavaShortcutDestination>(),
                            Result = (short)TASvrErrors.TA_LogonError,
                        };
                    }
                    // The SSO user name replaces whatever name the request carried before the user
                    // is resolved.
                    String ssoLoginName = JavaDeviceSSOUtil.GetSSOUser(request);
                    // Sanitize passed in values
                    request.User = ssoLoginName;
                    request.Password = null;
                    // When this map is empty or null, ResolveUserToken resolves the user by id
                    // instead of by attributes.
                    var mappedActiveDirectoryAttributes = JavaDeviceSSOUtil.GetSSOMappedActiveDirectoryAttributes(request);
                    return Authenticate(request, true, mappedActiveDirectoryAttributes);
                }
            }
            return new JavaMfpUserAuthResponse()
            {
                CorrectCaseUserName = request.User,
                Shortcuts = new List<JavaShortcutDestination>(),
                Result = (short)TASvrErrors.TA_LogonError,
            };
        }

        /// <summary>
        /// Unknown devices fall back to the default profile's AllowLogon; with no default profile,
        /// login is not allowed.
        /// </summary>
        private bool GetDeviceProfileSupportsLogin(JavaMfpRequest request)
        {
            IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
            ClientDevice clientInfo = DeviceConverter.Convert(request);
            Device device = DeviceService.DeviceLookup(deviceDao, clientInfo);
            if (device == null)
            {
                IProfileDAO profileDAO = DAOClassFactory.DefaultClassFactory.GetProfileDAO();
                Profile defaultProfile = profileDAO.GetDefaultProfile();
                return defaultProfile != null && defaultProfile.AllowLogon;
            }

            return (device != null && device.Profile.AllowLogon);
        }

        /// <summary>
        /// Main login path. It resolves the user token, by password or by bypass, builds the result
        /// code and message, and for an authenticated user on a licensed device collects the user's
        /// and the device's shortcuts and starts a device user session. In TaldeRo a split
        /// login/password mode lets the password arrive separately: the check is bypassed here and
        /// a placeholder is stored as the session password, while
        /// HandleSplitLoginPasswordToUserSession later stores the password the device sends in an
        /// index field.
        /// </summary>
        private JavaMfpUserAuthResponse Authenticate(JavaMfpUserAuthRequest request, bool bypassPassword, Dictionary<string, string> aDMatchingAttributeMap)
        {
            using (DordalixThreadCultureSwitch.PushCulture(request.Language))
            {
                // The session is built from the request and the device's stored user session, so
                // CurrentUserPassword below may be a password saved earlier for this device.
                SetCurrentSession(request);

                var useInternalSplitLoginPassword = false;
                var userIsNotValidInTA = false;

                if (DordalixEnvironment.IsTaldeRo && !bypassPassword)
                {
                    if ("<split-login-password-placeholder>".Equals(
                        DordalixSession.CurrentSession.CurrentUserPassword, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The System User was not associated to ANY client/device during login.
                        useInternalSplitLoginPassword = true;
                        bypassPassword = true;
                    }
                    else
                    {
                        var deviceService = new DeviceService();
                        // Split mode applies to licensed devices whose profile uses session-only
                        // login with a manufacturer accepted by IsValidManufacturer.
                        var tDevice = deviceService.DeviceLookup(ParseDeviceInfo(request));

                        if (tDevice != null && tDevice.Licensed)
                        {
                            // set the flag for Split Login/Password
                            useInternalSplitLoginPassword = UseInternalSplitLoginPassword(tDevice.Profile, ParseDeviceInfo(request));

                            if (useInternalSplitLoginPassword)
                            {
                                // In split mode an empty session password bypasses the check; a
                                // stored password replaces the request password and split mode is
                                // dropped, so the normal password check runs with it.
                                if (string.IsNullOrEmpty(DordalixSession.CurrentSession.CurrentUserPassword))
                                {
                                    if (useInternalSplitLoginPassword)
                                    {
                                        bypassPassword = true;
                                    }
                                }
                                else if (!string.IsNullOrEmpty(DordalixSession.CurrentSession.CurrentUserPassword))
                                {
                                    // Set the request.Password to the correct current user password
                                    request.Password = DordalixSession.CurrentSession.CurrentUserPassword;
                                    useInternalSplitLoginPassword = false;
                                }
                            }
                        }

                        // An unknown device is remembered so a session-only configuration can
                        // still store the placeholder below.
                        if (tDevice == null)
                        {
                            userIsNotValidInTA = true;
                        }
                    }
                }

                SecurityFactory.GetAuthenticator();

                var credential = new AuthCredential
                    {
                        UserId = request.User,
                        Password = request.Password,
                        AuthenticateOnly = false
                    };

                // The token is disposed once the response has been built.
                using (var authenticationToken = ResolveUserToken(credential, bypassPassword, aDMatchingAttributeMap))
                {
                    var isAuthenticated = authenticationToken.IsAuthenticated;
                    
                    string userIdentity;
                    string userId;
                    IEnumerable<string> groups;
                    if (isAuthenticated)
                    {
                        userIdentity = authenticationToken.Identity;
                        userId = authenticationToken.UserID;
                        groups = from groupToken in authenticationToken.Groups select groupToken.Identity;
                    }
                    else
                    {
                        userIdentity = string.Empty;
                        userId = string.Empty;
                        groups = new List<string>();
                    }

                    // Result is 1 on success, TA_LogonError for a plain failure, and -2 when the
                    // authenticator supplied its own error text, which is then shown instead of
                    // the generic invalid-credentials message. The display name falls back to
                    // UserID when Name is blank.
                    var response = new JavaMfpUserAuthResponse
                    {
                        CorrectCaseUserName = userId,
                        CorrectCaseUserDisplayName = string.IsNullOrWhiteSpace(authenticationToken.Name) ? authenticationToken.UserID : authenticationToken.Name,
                        Shortcuts = new List<JavaShortcutDestination>(),
                        Result = isAuthenticated
                                                ? (short) 1
                                                : (String.IsNullOrEmpty(authenticationToken.AuthenticationError)
                                                       ? (Int16) TASvrErrors.TA_LogonError
                                                       : (short) (-2)),
                        ErrorMessage = isAuthenticated
                                            ? string.Empty
                                            : (String.IsNullOrEmpty(authenticationToken.AuthenticationError)
                                                   ? ServiceResources.ErrorMsgUsernameOrPasswordInvalid
                                                   : authenticationToken.AuthenticationError)
                    };

                    if (isAuthenticated)
                    {
                        var deviceService = new DeviceService();
                        // A second configuration request, now carrying the user and category path,
                        // supplies the device buttons and session id for this user.
                        var deviceConfigurationRequest = new DeviceConfigurationRequest
                        {
                            DeviceInfo = ParseDeviceInfo(request),
                            DeviceSessionID = request.SessionID,
                            AllowAutoRegistration = true,
                            Language = request.Language,
                            UserID = request.User,
                            CategoryPath = request.CategoryPath
                        };

                        var deviceConfigurationResponse = deviceService.GetDeviceConfiguration(deviceConfigurationRequest);
                        if (deviceConfigurationResponse.IsLicensed)
                        {
                            if (DordalixEnvironment.IsTaldeRo && TaldeRoScanActivityDestination.IsValidManufacturer(deviceConfigurationRequest.DeviceInfo))
                            {
                                // With split mode active, or for an unknown device whose
                                // configuration is session-only, the placeholder rather than a
                                // real password is stored in the user session started below.
                                if (useInternalSplitLoginPassword)
                                {
                                    request.Password = "<split-login-password-placeholder>";
                                }
                                else if (userIsNotValidInTA && deviceConfigurationResponse.LoginMethod == LoginMethod.SessionOnly)
                                {
                                    request.Password = "<split-login-password-placeholder>";
                                }
                            }

                            var destinationService = new DestinationService();
                            using (DordalixThreadCultureSwitch.PushCulture(request.Language, true))
                            {
                                // Buttons are fetched under the device's culture so names come
                                // back localized.
                                var buttonsForUserResponse = destinationService.GetButtonsForUser(userIdentity, groups, deviceConfigurationRequest.DeviceInfo, deviceConfigurationRequest.CategoryPath);

                                //  Combine device and user buttons
                                List<JavaShortcutDestination> shortcuts = Convert(buttonsForUserResponse.Buttons, false, buttonsForUserResponse.LoginMethod);
                                // User buttons come first; device buttons are appended only when
                                // their ButtonID is not already present. No Logon entry is added
                                // on this path.
                                shortcuts = CombineJavaShortcuts(shortcuts, Convert(deviceConfigurationResponse.Buttons, false, buttonsForUserResponse.LoginMethod));

                                response.Shortcuts = shortcuts.ToArray();
                            }

                            // Only log into a session if the user's credentials were valid...
                            UserSession userSession = DeviceUserSession.StartUserSession(deviceConfigurationResponse.SessionID, request.DeviceID, authenticationToken, request.Password);
                            if (userSession != null)
                            {
                                response.SessionID = userSession.Session.SessionID.ToString();
                            }

                            // Rebuilt after the user session starts so the current session picks
                            // up the options just stored for the device.
                            SetCurrentSession(request);
                        }
                        else
                        {
                            // An authenticated user on an unlicensed device gets TA_LicNotLicensed
                            // and no shortcuts.
                            response.Result = (short) TASvrErrors.TA_LicNotLicensed;
                            response.ErrorMessage = ServiceResources.ErrorMsgClientIsNotLicensed;
                        }
                    }

                    // Lockout overrides every earlier result and message.
                    if (authenticationToken.IsLockedOut)
                    {
                        response.Result = (short)TASvrErrors.TA_AccountLockedError;
                        response.ErrorMessage = ServiceResources.ErrorMsgAccountIsLockedOut;
                    }

                    ClearShortIconUrisBasedOnDeviceVendor(request.DeviceVendor, response.Shortcuts);

                    return response;
                }
            }
        }

        /// <summary>
        /// Chooses how the token is obtained: whenever the password is not bypassed, a real
        /// Authenticate, whatever the attribute map; with a bypass, ResolveUser by id when the map
        /// is null or empty, otherwise a lookup by the mapped directory attributes.
        /// </summary>
        internal static IAuthenticationToken ResolveUserToken(AuthCredential credential, bool bypassPassword, Dictionary<string, string> aDMatchingAttributeMap = null)
        {
            var authenticator = SecurityFactory.GetAuthenticator();

            if (aDMatchingAttributeMap == null || aDMatchingAttributeMap.Count == 0)
            {
                if (!bypassPassword)
                {
                    return authenticator.Authenticate(credential);
                }

                return authenticator.ResolveUser(credential);
            }

            if (!bypassPassword)
            {
                return authenticator.Authenticate(credential);
            }

            return authenticator.ResolveUserByActiveDirectoryAttribute(aDMatchingAttributeMap);
        }

        /// <summary>
        /// TaldeRo only: blanks icon URIs the device cannot show. For the two vendor names checked
        /// case-insensitively, custom icons are kept and only the three default icon files are
        /// cleared; for every other vendor each icon URI is cleared. Nothing changes outside
        /// TaldeRo or when the vendor is null.
        /// </summary>
        private void ClearShortIconUrisBasedOnDeviceVendor(string deviceVendor, IList<JavaShortcutDestination> shortcuts)
        {
            if (DordalixEnvironment.IsTaldeRo && deviceVendor != null)
            {
                bool isCustomVendor = (deviceVendor.ToUpper().Equals("RICOH") || deviceVendor.ToUpper().Equals("CANON"));
                for (int i = 0; i < shortcuts.Count; i++)
                {
                    bool isDefaultFile = (shortcuts[i].IconUri == "icon-default-destination.png"
                        || shortcuts[i].IconUri == "icon-default-shortcut.png"
                        || shortcuts[i].IconUri == "icon-default-personalshortcut.png");
                    if (!isDefaultFile && isCustomVendor)
                    {
                        continue;
                    }
                    //Default/Empty iconUri for non-supported Orientation devices.
                    shortcuts[i].IconUri = String.Empty;
                }
            }
        }

        /// <summary>
        /// Appends items of list2 whose ButtonID is not in list1, changing and returning list1
        /// itself. list1 needs unique, non-null ButtonIDs, since Dictionary.Add throws on a
        /// repeated or null key. Repeats inside list2 are all appended, because only list1's ids go
        /// into the dictionary.
        /// </summary>
        private static List<JavaShortcutDestination> CombineJavaShortcuts(List<JavaShortcutDestination> list1, IEnumerable<JavaShortcutDestination> list2)
        {
            var hash = new Dictionary<string, JavaShortcutDestination>();
            foreach (var item in list1)
            {
                hash.Add(item.ButtonID, item);
            }
            foreach (var item in list2)
            {
                if (!hash.ContainsKey(item.ButtonID))
                {
                    list1.Add(item);
                }
            }

            return list1;
        }

        /// <summary>
        /// Ends the device user session for the given session and device ids and returns a default
        /// response.
        /// </summary>
        public JavaMfpResponse Logout(JavaMfpRequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            DeviceUserSession.EndUserSession(request.SessionID, request.DeviceID);
            
            return new JavaMfpResponse
            {
                
            };
        }

        /// <summary>
        /// Returns job history for the caller: a null or empty user selects today's logs, a named
        /// user selects that user's logs. Service exceptions become TA_RegisterError with the
        /// exception text, and null device ids in the logs are replaced by empty strings before
        /// sending.
        /// </summary>
        public JavaMfpLogResponse GetJobHistoryLogs(GetJobHistoryLogsRequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            using (var scanjobService = ServiceFactory.CreateScanJobService())
            {
                var scanJobService = scanjobService.Service;

                if (request.User == null) request.User = "";
                if (String.IsNullOrEmpty(request.User)) 
                {
                    request.QueryType = JobHistoryLogQuery.Today;
                }
                else
                {
                    request.QueryType = JobHistoryLogQuery.ByUser;
                }

                var javaResponse = new JavaMfpLogResponse();
                try
                {
                    var response = scanJobService.GetJobHistoryLogs(request);
                    response = CleanupJobHistoryResponse(response);

                    javaResponse.Logs = response.Logs;
                    javaResponse.Result = (short)TASvrErrors.TA_SUCCESS;
                }
                catch (Exception ex)
                {
                    javaResponse.Result = (short)TASvrErrors.TA_RegisterError;
                    javaResponse.ErrorMessage = ex.Message;
                }

                return javaResponse;
                
            }
        }

        /// <summary>
        /// Runs server-side validation of the filled-in index fields before submit and returns the
        /// fields with any validation messages. The internal split-login fields are removed from
        /// the result and, when valid, used to store the user's password in the device's user
        /// session.
        /// </summary>
        public JavaMfpValidateFormResponse ValidateForm(JavaMfpValidateFormRequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            // JavaMfpValidateFormRequest (.UserName) is preferred over JavaMfpRequest (.User)
            request.User = String.IsNullOrEmpty(request.UserName) ? request.User : request.UserName;

            SetCurrentSession(request);

            IDestinationService destinationService = new DestinationService();

            var buttonOnValueChangeRequest = new ButtonOnValueChangeRequest
                                                 {
                                                     Context = request.Context,
                                                     DeviceID = request.DeviceID,
                                                     Locale = request.Language,
                                                     UserID = request.User,
                                                     SessionID = request.SessionID,
                                                     Fields = Administrative.Helpers.AdminDestinationFieldHelper.Instance.Convert(ConvertJavaIndexFields(request.IndexFields)),
                                                     Button = DestinationServiceHelper.CreateClientButton(request.ButtonContext, request.ButtonID)
                                                 };

            // Exceptions from the validation call itself are not caught; only DORDALIXException
            // during conversion is mapped below.
            ButtonConfigurationResponse response = destinationService.ValidateBeforeSubmit(buttonOnValueChangeRequest);

            var javaResponse = new JavaMfpValidateFormResponse();

            try
            {
                javaResponse.IndexFields = ConvertAdminDestinationFieldsToJavaIndexFields(request, response.Fields, ConvertDeviceType(request.DeviceType));

                // The user id comes from the session just set, else from the request's UserName.
                string userID = (DordalixSession.CurrentSession != null) ? DordalixSession.CurrentSession.CurrentUserID : request.UserName;
                
                // Search for key, if found, Set in User Session and remove from javaResponse.IndexFields.
                javaResponse.IndexFields = HandleSplitLoginPasswordToUserSession(javaResponse.IndexFields, userID, request.DeviceID);
            }
            catch (DORDALIXException ex)
            {
                javaResponse.ErrorMessage = ex.Message;
                javaResponse.Result = (short) TASvrErrors.TA_RegisterError;
            }

            return javaResponse;
        }

        /// <summary>
        /// Called when a field value changes on the device: all fields plus the changed field are
        /// sent and the recomputed fields are returned. ValidateOnly reports whether the server
        /// returned validation fields. Split-login handling and error mapping follow ValidateForm,
        /// under the device's culture.
        /// </summary>
        public JavaMfpGetDynamicFieldsAndValidateResponse GetDynamicFieldsAndValidate(JavaMfpGetDynamicFieldsAndValidateRequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            SetCurrentSession(request);

            using (DordalixThreadCultureSwitch.PushCulture(request.Language, true))
            {
                IDestinationService destinationService = new DestinationService();
                var buttonOnValueChangeRequest = new ButtonOnValueChangeRequest
                                                     {
                                                         Context = request.Context,
                                                         Locale = request.Language,
                                                         DeviceID = request.DeviceID,
                                                         UserID = request.User,
                                                         SessionID = request.SessionID,
                                                         Fields = Administrative.Helpers.AdminDestinationFieldHelper.Instance.Convert(ConvertJavaIndexFields(request.IndexFields)),
                                                         InitiatingField = Administrative.Helpers.AdminDestinationFieldHelper.Instance.Convert(ConvertJavaIndexField(request.CurrentField)),
                                                         Button = DestinationServiceHelper.CreateClientButton(request.ButtonContext, request.GlobalID)
                                                     };

                ButtonConfigurationResponse response = destinationService.GetButtonConfigurationOnValueChange(buttonOnValueChangeRequest);

                var javaResponse = new JavaMfpGetDynamicFieldsAndValidateResponse
                {
                    ValidateOnly = response.IsValidationFields
                };

                try
                {
                    javaResponse.IndexFields = ConvertAdminDestinationFieldsToJavaIndexFields(request, response.Fields, ConvertDeviceType(request.DeviceType));
                    string userID = (DordalixSession.CurrentSession != null) ? DordalixSession.CurrentSession.CurrentUserID : request.UserName;

                    // Search for key, if found, Set in User Session and remove from javaResponse.IndexFields.
                    javaResponse.IndexFields = HandleSplitLoginPasswordToUserSession(javaResponse.IndexFields, userID, request.DeviceID);
                }
                catch (DORDALIXException ex)
                {
                    javaResponse.ErrorMessage = ex.Message;
                    javaResponse.Result = (short) TASvrErrors.TA_RegisterError;
                }

                return javaResponse;
            }
        }

        /// <summary>
        /// Rebuilds a server destination field from a device index field, reversing
        /// ConvertAdminDestinationFieldToJavaIndexField. Since the device sends display text, the
        /// stored value is taken from the first suggestion whose display text matches;
        /// Dordalix4DataType restores the exact type and boolean values are converted back from
        /// 0/1. Validated sets both IsDynamic and IsValidated, and Hidden drives both MFP and
        /// mobile visibility. Null input returns null.
        /// </summary>
        private static DestinationField ConvertJavaIndexField(JavaIndexField javaIndexField)
        {
            if (javaIndexField == null)
            {
                return null;
            }

            var adminDestinationField = new AdminDestinationField
                                            {
                                                Name = javaIndexField.Name,
                                                Value = new AdminDestinationFieldValue
                                                            {
                                                                Value = javaIndexField.Value,
                                                                DisplayValue = javaIndexField.Value
                                                            },
                                                DefaultValue = new AdminDestinationFieldValue
                                                                   {
                                                                       Value = javaIndexField.DefaultValue,
                                                                       DisplayValue = javaIndexField.DefaultValue
                                                                   },
                                                UserValue = new AdminDestinationFieldValue
                                                                {
                                                                    Value = javaIndexField.UserValue,
                                                                    DisplayValue = javaIndexField.UserValue
                                                                },
                                                FieldType = GetDordalix4Type(javaIndexField.Dordalix4DataType),
                                                IsDynamic = javaIndexField.Validated,
                                                DisplayName = javaIndexField.DisplayLabel,
                                                IsVisibleOnMfp = !javaIndexField.Hidden,
                                                IsVisibleOnMobile = !javaIndexField.Hidden,
                                                IsManualEntryAllowed = !javaIndexField.SelectOnly,
                                                IsObscured = javaIndexField.Obscured,
                                                IsReadOnly = javaIndexField.ReadOnly,
                                                IsRequired = javaIndexField.Required,
                                                IsValidated = javaIndexField.Validated,
                                                LookupType = javaIndexField.LookupType,
                                                Constraints = copyAdminDestinationFieldConstraints(javaIndexField),
                                            };

            DestinationCredentials.SetErrorMessage(adminDestinationField, javaIndexField.ErrorMessage);

            adminDestinationField.SuggestedValues = new List<AdminDestinationFieldValue>();
            bool defaultValueSet = false;
            // Example: suggestion (value "A", display "Alpha") and field value "Alpha" set
            // Value.Value to "A" while DisplayValue stays "Alpha". SuggestedValues must not be
            // null here.
            foreach (var jms in javaIndexField.SuggestedValues)
            {
                adminDestinationField.SuggestedValues.Add(new AdminDestinationFieldValue
                                                              {
                                                                  Value = jms.Value,
                                                                  DisplayValue = jms.DisplayValue
                                                              });

                if (!defaultValueSet)
                {
                    if (jms.DisplayValue == adminDestinationField.Value.DisplayValue)
                    {
                        adminDestinationField.Value.Value = jms.Value;
                        defaultValueSet = true;
                    }
                }
            }

            // Runs after the suggestion match, so a boolean value taken from a suggestion is
            // converted as well.
            if (adminDestinationField.FieldType == AdminDestinationFieldType.BooleanDataType)
            {
                adminDestinationField.Value.Value = GetBooleanFromInt(adminDestinationField.Value.Value);
            }

            return AdminDestinationFieldHelper.Instance.Convert(adminDestinationField);
        }

        /// <summary>
        /// Returns the field type whose Name equals typeName exactly; null, unknown names and types
        /// missing from this list all become StringDataType.
        /// </summary>
        private static AdminDestinationFieldType GetDordalix4Type(string typeName)
        {
            var fieldTypes = new[]
                                 {
                                     AdminDestinationFieldType.StringDataType,
                                     AdminDestinationFieldType.BooleanDataType,
                                     AdminDestinationFieldType.IntegerDataType,
                                     AdminDestinationFieldType.DoubleDataType,
                                     AdminDestinationFieldType.FloatDataType,
                                     AdminDestinationFieldType.LongDataType,
                                     AdminDestinationFieldType.EmailAddressDataType,
                                     AdminDestinationFieldType.PhoneNumberDataType,
                                     AdminDestinationFieldType.URLDataType,
                                     AdminDestinationFieldType.PathDataType,
                                     AdminDestinationFieldType.DateDataType,
                                     AdminDestinationFieldType.TimeDataType
                                 };

            foreach (var fieldType in fieldTypes)
            {
                if (typeName == fieldType.Name)
                {
                    return fieldType;
                }
            }

            return AdminDestinationFieldType.StringDataType;
        }

        /// <summary>
        /// Converts each server field for the given device type, keeping order; the field list must
        /// not be null.
        /// </summary>
        private List<JavaIndexField> ConvertAdminDestinationFieldsToJavaIndexFields(JavaMfpRequest request, List<AdminDestinationField> adminDestinationFields, DeviceType deviceType)
        {
            IList<JavaIndexField> retVal = new List<JavaIndexField>(adminDestinationFields.Count);
            foreach (AdminDestinationField adf in adminDestinationFields)
            {
                retVal.Add(ConvertAdminDestinationFieldToJavaIndexField(deviceType, adf));
            }
            return (List<JavaIndexField>)retVal;
        }
        
        /// <summary>
        /// Null in gives null out, which callers pass on to the field helper; each element goes
        /// through ConvertJavaIndexField.
        /// </summary>
        private static IEnumerable<DestinationField> ConvertJavaIndexFields(IEnumerable<JavaIndexField> javaIndexFields)
        {
            if (javaIndexFields == null)
            {
                return null;
            }

            var retVal = new List<DestinationField>();
            foreach (JavaIndexField jif in javaIndexFields)
            {
                retVal.Add(ConvertJavaIndexField(jif));
            }
            return retVal;
        }

        /// <summary>
        /// Builds the device's view of a server field. Its value is sent as display text when that
        /// text is one of the suggested display values, otherwise as the raw value, and booleans
        /// are sent as 0/1. DefaultValue mirrors the current value's display text when a value
        /// exists, else the configured default's display text. Constraints override the type ranges
        /// from MapJavaDataType when set, and visibility follows the mobile or MFP flag according
        /// to the device type.
        /// </summary>
        public static JavaIndexField ConvertAdminDestinationFieldToJavaIndexField(DeviceType deviceType, AdminDestinationField adminDestinationField)
        {
            var retVal = new JavaIndexField
                             {
                                 Name = adminDestinationField.Name,
                                 DisplayLabel = adminDestinationField.DisplayName
                             };

            retVal = MapJavaDataType(retVal, adminDestinationField);

            string propertyValueDefaultValue = adminDestinationField.DefaultValue != null ? adminDestinationField.DefaultValue.Value : null;
            string propertyValueDefaultValueDisplay = adminDestinationField.DefaultValue != null ? adminDestinationField.DefaultValue.DisplayValue : null;

            string propertyValueValue = adminDestinationField.Value != null ? adminDestinationField.Value.Value : null;
            string propertyValueValueDisplay = adminDestinationField.Value != null ? adminDestinationField.Value.DisplayValue : null;

            // UserValue is taken from the display text, not the stored value.
            string propertyValueUserValue = adminDestinationField.UserValue != null ? adminDestinationField.UserValue.DisplayValue : null;

            // Boolean datatype available in .NET do not match that in DORDALIX.
            // Convert between integers on client to booleans for DORDALIX, True=1, False=0
            if (adminDestinationField.FieldType == AdminDestinationFieldType.BooleanDataType)
            {
                // After conversion, value and display text are the same 0/1 string.
                propertyValueValue = GetIntFromBoolean(propertyValueValue);
                propertyValueValueDisplay = propertyValueValue;
                propertyValueDefaultValue = GetIntFromBoolean(propertyValueDefaultValue);
                propertyValueDefaultValueDisplay = propertyValueDefaultValue;
            }

            // Special Case: look up the correct display value for "[Loose Pages]" on the server side.
            if (adminDestinationField.DisplayName == "Form Type")
            {
                if (propertyValueValue != null && propertyValueValue.StartsWith("[Loose Pages]"))
                {
                    foreach (var jms in adminDestinationField.SuggestedValues)
                    {
                        if (propertyValueValue.Equals(jms.Value))
                        {
                            propertyValueValueDisplay = jms.DisplayValue;
                            break;
                        }
                    }
                }
            }

            // Confirm that the display value is contained within the indexfield's suggested values.
            if (IsDisplayValueInSuggestedValuesList(propertyValueValueDisplay, adminDestinationField.SuggestedValues))
            {
                // Example: value "A" with display "Alpha" among the suggestions sends "Alpha"; if
                // the display text is not suggested, "A" is sent.
                retVal.Value = propertyValueValueDisplay;
            }
            else
            {
                retVal.Value = propertyValueValue;
            }

            // With a current value the default shown on the device is the current value's display
            // text.
            retVal.DefaultValue = (propertyValueValue != null) ? propertyValueValueDisplay : propertyValueDefaultValueDisplay;
            retVal.UserValue = propertyValueUserValue;
            if (adminDestinationField.Value != null)
            {
                retVal.ErrorMessage = adminDestinationField.Value.ValidationErrorMessage;
            }
            // ErrorMessage is never null in the output; the device gets an empty string instead.
            if (retVal.ErrorMessage == null)
            {
                retVal.ErrorMessage = string.Empty;
            }
            retVal.ForBatchClass = false;

            AdminDestinationFieldConstraints adfConstraints = adminDestinationField.Constraints;

            if (adfConstraints != null)
            {
                // MaxLength is copied as given; Max and Min replace the type limits only when
                // present.
                retVal.MaxLength = adfConstraints.MaxLength;

                if (adfConstraints.Max != null)
                {
                    retVal.MaxValue = adfConstraints.Max;
                }

                if (adfConstraints.Min != null)
                {
                    retVal.MinValue = adfConstraints.Min;
                }

                if (adfConstraints.Width != null)
                {
                    if (adfConstraints.Width != 0 || adfConstraints.Width == null)
                    {
                        retVal.Width = System.Convert.ToInt32(adfConstraints.Width);
                    }
                }

                if (adfConstraints.Scale != null)
                {
                    retVal.Scale = System.Convert.ToInt32(adfConstraints.Scale);
                }
            }

            // Only mobile devices use the mobile visibility flag; every other device type uses the
            // MFP flag.
            if ((DeviceType)DeviceType.Mobile == deviceType)
            {
                retVal.Hidden = !adminDestinationField.IsVisibleOnMobile;
            }
            else
            {
                retVal.Hidden = !adminDestinationField.IsVisibleOnMfp;
            }
            retVal.Required = adminDestinationField.IsRequired;
            retVal.ReadOnly = adminDestinationField.IsReadOnly;
            retVal.Validated = adminDestinationField.IsDynamic;
            retVal.SelectOnly = !adminDestinationField.IsManualEntryAllowed;

            var suggestedValues = adminDestinationField.SuggestedValues;

            // SuggestedValues stays unset when the server has no suggestions.
            if (suggestedValues != null && suggestedValues.Count > 0)
            {
                var javaSuggestedListEvenDefaultValue = new List<JavaMfpSuggested>();

                foreach (var adminDestinationFieldValue in suggestedValues)
                {
                    javaSuggestedListEvenDefaultValue.Add(new JavaMfpSuggested()
                    {
                        Value = adminDestinationFieldValue.Value,
                        DisplayValue = adminDestinationFieldValue.DisplayValue
                    });
                }
                retVal.SuggestedValues = javaSuggestedListEvenDefaultValue;
            }
            
            retVal.Obscured = adminDestinationField.IsObscured;
            retVal.LookupType = adminDestinationField.LookupType;
            retVal.IsLabel = adminDestinationField.IsLabel;
            retVal.Color = adminDestinationField.Color;

            return retVal;
        }

        /// <summary>
        /// Returns the device record's GlobalID as text, or an empty string when the device is
        /// unknown.
        /// </summary>
        private string getDeviceId(JavaMfpRequest request)
        {
            var deviceService = new DeviceService();
            var device = deviceService.DeviceLookup(ParseDeviceInfo(request));
            if (device != null)
            {
                return device.GlobalID.ToString(); 
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes a message the device reports through DeviceLogger at the level named by Severity,
        /// matched case-sensitively ("DEBUG", "ERROR", "WARNING", "INFO", "FATAL"); other values
        /// log as INFO. A non-empty stack trace becomes a second entry at the same level, and each
        /// entry is prefixed with device IP and vendor. The target name is device-vendor-name.log,
        /// replaced by the device GlobalID when DeviceLogger's runtime type is
        /// GaltarixDeviceLogHelper.
        /// </summary>
        public JavaMfpLogResponse SendLog(JavaMfpLogRequest request)
        {
            var filename = string.Format("device-{0}-{1}.log", request.DeviceVendor, request.DeviceName);
            if (DeviceLogger.GetType() == typeof(GaltarixDeviceLogHelper))
            {
                filename = getDeviceId(request);
            }

            string loggingMsg = request.DeviceIP + " : " + request.DeviceVendor + " : ";

            switch (request.Severity)
            {
                case "DEBUG":
                    DeviceLogger.LogDeviceMsg(GaltarixLogLevel.DEBUG, filename, loggingMsg + request.Message);
                    if (!String.IsNullOrEmpty(request.StackTrace))
                        DeviceLogger.LogDeviceMsg(GaltarixLogLevel.DEBUG, filename, loggingMsg + request.StackTrace);
                    break;
                case "ERROR":
                    DeviceLogger.LogDeviceMsg(GaltarixLogLevel.ERROR, filename, loggingMsg + request.Message);
                    if (!String.IsNullOrEmpty(request.StackTrace))
                        DeviceLogger.LogDeviceMsg(GaltarixLogLevel.ERROR, filename, loggingMsg + request.StackTrace);
                    break;
                case "WARNING":
                    DeviceLogger.LogDeviceMsg(GaltarixLogLevel.WARN, filename, loggingMsg + request.Message);
                    if (!String.IsNullOrEmpty(request.StackTrace))
                        DeviceLogger.LogDeviceMsg(GaltarixLogLevel.WARN, filename, loggingMsg + request.StackTrace);
                    break;
                case "INFO":
                    DeviceLogger.LogDeviceMsg(GaltarixLogLevel.INFO, filename, loggingMsg + request.Message);
                    if (!String.IsNullOrEmpty(request.StackTrace))
                        DeviceLogger.LogDeviceMsg(GaltarixLogLevel.INFO, filename, loggingMsg + request.StackTrace);
                    break;
                case "FATAL":
                    DeviceLogger.LogDeviceMsg(GaltarixLogLevel.FATAL, filename, loggingMsg + request.Message);
                    if (!String.IsNullOrEmpty(request.StackTrace))
                        DeviceLogger.LogDeviceMsg(GaltarixLogLevel.FATAL, filename, loggingMsg + request.StackTrace);
                    break;
                default:
                    DeviceLogger.LogDeviceMsg(GaltarixLogLevel.INFO, filename, loggingMsg + request.Message);
                    if (!String.IsNullOrEmpty(request.StackTrace))
                        DeviceLogger.LogDeviceMsg(GaltarixLogLevel.INFO, filename, loggingMsg + request.StackTrace);
                    break;
            }

            return new JavaMfpLogResponse();
        }

        /// <summary>
        /// Runs a search-list lookup for an index field: the device's current fields are converted
        /// to server fields, DestinationService returns entries for the named list, field and
        /// search string, and each entry is copied as name, description and value. The last
        /// argument is passed as an empty string.
        /// </summary>
        public JavaMfpLookupResponse Lookup(JavaMfpLookupRequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            SetCurrentSession(request);

            ClientButton button = DestinationServiceHelper.CreateClientButton(request.ButtonContext, request.ButtonID);
            List<AdminDestinationField> adminDestinationFields = AdminDestinationFieldHelper.Instance.Convert(ConvertJavaIndexFields(request.IndexFields));
            var destinationFields = AdminDestinationFieldHelper.Instance.Convert(adminDestinationFields);

            var destinationService = new DestinationService();
            IEnumerable<Galtarix.DORDALIX.DataModel.WCF.Client.Lookup.SearchListEntry> searchListEntries = destinationService.GetSearchList(destinationFields, request.CurrentFieldName, request.LookupListName, request.SearchString, button, request.SessionID, request.DeviceID, "");

            IList<JavaSearchListEntry> javaSearchListEntries = searchListEntries.Select(val => new JavaSearchListEntry
                                                                                                   {
                                                                                                       Name = val.Name,
                                                                                                       Description = val.Description,
                                                                                                       Value = val.Value
                                                                                                   }).ToList();

            var response = new JavaMfpLookupResponse { SearchResults = javaSearchListEntries };
            return response;
        }

        /// <summary>
        /// Returns a button icon as Base64. Start-context buttons use the logon icon type and all
        /// others the destination icon type. Three vendor names, compared upper-cased, get their
        /// own renderers; any other vendor gets the service icon without a user or background. A
        /// missing file name gives an empty response.
        /// </summary>
        public JavaMfpCustomIconResponse GetCustomizationIcon(JavaMfpCustomIconRequest request)
        {
            Logger.Debug(CurrentUserLog + request.User);

            if (!String.IsNullOrEmpty(request.FileName))
            {
                using (var msOutputIcon = new MemoryStream())
                {
                    var buttonType = request.ButtonContext == (long) DordalixDestinationContext.Start ? ButtonType.Logon :  ButtonType.Destination;
                    if (request.DeviceVendor != null && request.DeviceVendor.ToUpper().Equals("RICOH"))
                    {
                        CreateCustomizationIconForRicoh(request, msOutputIcon, buttonType);
                    }
                    else if (request.DeviceVendor != null && request.DeviceVendor.ToUpper().Equals("CANON"))
                    {
                        CreateCustomizationIconForCanon(request, msOutputIcon, buttonType);
                    }
                    else if (request.DeviceVendor != null && request.DeviceVendor.ToUpper().Equals("HEWLETT PACKARD"))
                    {
                        CreateCustomizationIconForHP(request, msOutputIcon, buttonType);
                    }
                    else
                    {
                        using (var ricohIconStream = new Customization().GetCustomizationIcon(null, "service-mfp-client", buttonType, request.FileName, true, null))
                        {
                            ricohIconStream.CopyTo(msOutputIcon);
                        }
                    }
                    byte[] data = msOutputIcon.ToArray();

                    var response = new JavaMfpCustomIconResponse { Image = System.Convert.ToBase64String(data) };
                    return response;
                }
            }
            else
            {
                return new JavaMfpCustomIconResponse();
            }
        }
        /// <summary>
        /// Icon for one vendor: in TaldeRo a PNG for the user on the given background colour,
        /// limited to the requested size or 64 by 64; otherwise the service icon without a user or
        /// background.
        /// </summary>
        private static void CreateCustomizationIconForHP(JavaMfpCustomIconRequest request, MemoryStream msOutputIcon, ButtonType type)
        {
            // Zero or negative requested sizes fall back to the 64-pixel default.
            int maxWidth = (request.MaxWidth > 0) ? request.MaxWidth : 64;
            int maxHeight = (request.MaxHeight > 0) ? request.MaxHeight : 64;
                
            if (DordalixEnvironment.IsTaldeRo)
            {
                using (var ricohIconStream = new Customization().GetCustomizationIcon(request.User, "service-mfp-client", type, request.FileName, true, Color.FromArgb(239, 247, 255), MimeType.Get("png"), maxWidth, maxHeight))
                {
                    ricohIconStream.CopyTo(msOutputIcon);
                }
            }
            else
            {
                using (var hpIconStream = new Customization().GetCustomizationIcon(null, "service-mfp-client", type, request.FileName, true, null))
                {
                    hpIconStream.CopyTo(msOutputIcon);
                }
            }
            msOutputIcon.Position = 0;
        }
        /// <summary>
        /// Icon for another vendor with a 32 by 32 default: in TaldeRo a BMP with the extra
        /// argument 2; otherwise the icon is fetched on the background colour and redrawn by
        /// ImageResizer as a 24-bit BMP thumbnail within the size limits.
        /// </summary>
        private static void CreateCustomizationIconForRicoh(JavaMfpCustomIconRequest request, MemoryStream msOutputIcon, ButtonType type)
        {
            int maxWidth = (request.MaxWidth > 0) ? request.MaxWidth : 32;
            int maxHeight = (request.MaxHeight > 0) ? request.MaxHeight : 32;

            if (DordalixEnvironment.IsTaldeRo)
            {
                using (var ricohIconStream = new Customization().GetCustomizationIcon(request.User, "service-mfp-client", type, request.FileName, true, Color.FromArgb(239, 247, 255), MimeType.Get("bmp"), maxHeight, maxWidth, 2))
                {
                    ricohIconStream.CopyTo(msOutputIcon);
                }
            }
            else
            {
                using (var customicon = new Customization().GetCustomizationIcon(request.User, "service-mfp-client", type, request.FileName, true, Color.FromArgb(239, 247, 255), ""))
                {
                    var loImageResizer = new ImageResizer();

                    // Need to end with an array of bytes to base64 encode and send back
                    loImageResizer.CreateThumbnailBmp24Bpp(customicon, msOutputIcon, maxWidth, maxHeight);
                }
            }
            msOutputIcon.Position = 0;
        }

        /// <summary>
        /// Icon for the third vendor with a 64 by 64 default: in TaldeRo a PNG with the extra
        /// argument 2; otherwise the service icon without a user or background.
        /// </summary>
        private static void CreateCustomizationIconForCanon(JavaMfpCustomIconRequest request, MemoryStream msOutputIcon, ButtonType type)
        {
            int maxWidth = (request.MaxWidth > 0) ? request.MaxWidth : 64;
            int maxHeight = (request.MaxHeight > 0) ? request.MaxHeight : 64;

            if (DordalixEnvironment.IsTaldeRo)
            {
                using (var fileName = new Customization().GetCustomizationIcon(request.User, "service-mfp-client", type, request.FileName, true, Color.FromArgb(239, 247, 255), MimeType.Get("png"), maxHeight, maxWidth, 2))
                {
                    fileName.CopyTo(msOutputIcon);
                }
            }
            else
            {
                using (var fileName = new Customization().GetCustomizationIcon(null, "service-mfp-client", type, request.FileName, true, null))
                {
                    fileName.CopyTo(msOutputIcon);
                }
            }
            msOutputIcon.Position = 0;
        }

        /// <summary>
        /// Replaces null DeviceID values in place with empty strings; Logs must not be null.
        /// </summary>
        private static GetJobHistoryLogsResponse CleanupJobHistoryResponse(GetJobHistoryLogsResponse response)
        {
            foreach (var log in response.Logs)
            {
                if (log.DeviceID == null)
                {
                    log.DeviceID = string.Empty;
                }
            }

            return response;
        }

        /// <summary>
        /// Replaces DordalixSession.CurrentSession with one built from the request: the user id
        /// fills all three user fields, plus the device host name and the address from
        /// GetRemoteIPAddress. When the device has a current user session, its stored password and
        /// email take precedence; otherwise the request password is used and the email is empty.
        /// </summary>
        private static void SetCurrentSession(JavaMfpRequest request)
        {
            // Lookup user session credentials from device session
            IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
            Device device = deviceDao.GetDeviceByUniqueID(request.DeviceID);
            UserSessionOptionsXml userSessionOptionsXml = DeviceUserSession.GetCurrentUserSessionOptionsByDevice(device);
            string currentUserPassword = request.Password;
            string currentUserEmail = String.Empty;

            if (userSessionOptionsXml != null)
            {
                currentUserPassword = userSessionOptionsXml.UserPassword;
                currentUserEmail = userSessionOptionsXml.UserEmailAddress;
            }

            DordalixSession.CurrentSession = new DordalixSession(request.User, request.User, request.User, currentUserPassword, currentUserEmail, request.DeviceHostname, GetRemoteIPAddress(request));
        }

        /// <summary>
        /// Exact, case-sensitive comparison of display text; a null suggestion list gives false.
        /// </summary>
        private static bool IsDisplayValueInSuggestedValuesList(string valueDisplayValue, IEnumerable<AdminDestinationFieldValue> suggestedValues)
        {
            if (suggestedValues == null) return false;
            foreach (var adfv in suggestedValues)
            {
                if (adfv.DisplayValue.Equals(valueDisplayValue)) return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the device field's scale, width, length and value limits back into server
        /// constraints.
        /// </summary>
        private static AdminDestinationFieldConstraints copyAdminDestinationFieldConstraints(JavaIndexField javaIndexField)
        {
            AdminDestinationFieldConstraints constraints = new AdminDestinationFieldConstraints
                                                                {
                                                                    Scale = javaIndexField.Scale,
                                                                    Width = javaIndexField.Width,
                                                                    MaxLength = javaIndexField.MaxLength,
                                                                    Max = javaIndexField.MaxValue,
                                                                    Min = javaIndexField.MinValue
                                                                };
            return constraints;
        }

        /// <summary>
        /// Reads one advanced setting by namespace and key; any exception becomes TA_RegisterError
        /// with its message.
        /// </summary>
        public JavaMfpGetAdvancedSettingsResponse GetAdvancedSettings(JavaMfpGetAdvancedSettingsRequest request)
        {
            var advancedSettingsResponse = new JavaMfpGetAdvancedSettingsResponse();
            try
            {
                SettingsManager settingsManager = SettingsManager.Instance;
                string value = settingsManager.DordalixSystem.GetAdvancedSettingsValue(request.AdvancedSettingsNamespace, request.AdvancedSettingsKey);

                advancedSettingsResponse.AdvancedSettingsValue = value;
            }
            catch (Exception ex)
            {
                advancedSettingsResponse.ErrorMessage = ex.Message;
                advancedSettingsResponse.Result = (short)TASvrErrors.TA_RegisterError;
            }

            return advancedSettingsResponse;
        }

        /// <summary>
        /// Split login/password mode applies only when IsValidManufacturer accepts the client
        /// device and the profile's login method is SessionOnly. A null profile or missing options
        /// count as Password login, so no split mode.
        /// </summary>
        internal static bool UseInternalSplitLoginPassword(Profile deviceProfile, ClientDevice clientInfo)
        {
            var profileOptions = deviceProfile != null ? XmlSerializerUtil.FromXmlDataContract<ProfileOptionsXml>(deviceProfile.ProfileOptionsXml) : null;
            LoginMethod loginMethod = profileOptions != null ? profileOptions.LoginMethod : LoginMethod.Password;

            var useInternalSplitLoginPassword = false;
            if (TaldeRoScanActivityDestination.IsValidManufacturer(clientInfo) && loginMethod == LoginMethod.SessionOnly)
            {
                useInternalSplitLoginPassword = true;
            }

            return useInternalSplitLoginPassword;
        }

        /// <summary>
        /// Intercepts the two internal split-login fields before fields go back to the device. If
        /// the password field is present without an error, both internal fields are removed, and
        /// when a session-id field was sent and both device and session exist, the password is
        /// stored in the session's encrypted options. With an error on the password field nothing
        /// is removed or stored. Removal builds new lists, so the caller's list is not changed; a
        /// null list is returned as null.
        /// </summary>
        public static IList<JavaIndexField> HandleSplitLoginPasswordToUserSession(IList<JavaIndexField> adminFields, string userID, string clientID)
        {
            if (adminFields != null)
            {
                // Search for key, if found, Set in User Session and remove from javaResponse.IndexFields.
                JavaIndexField lookingUp = adminFields.FirstOrDefault(a => a.Name.Equals("Internal:AllowSplitLoginPasswordField"));

                if (lookingUp != null)
                {
                    // Only store the password when no error message was returned for the field.
                    if (String.IsNullOrEmpty(lookingUp.ErrorMessage))
                    {
                        JavaIndexField currentUserValue = adminFields.FirstOrDefault(a => a.Name.Equals("Internal:AllowSplitLoginNewSessionID"));
                        
                        // Removal happens even when the session update below finds no device or
                        // session.
                        adminFields = (IList<JavaIndexField>) adminFields.Where(a => !a.Name.Equals("Internal:AllowSplitLoginPasswordField")).ToList();
                        adminFields = (IList<JavaIndexField>)adminFields.Where(a => !a.Name.Equals("Internal:AllowSplitLoginNewSessionID")).ToList();
                        
                        if (currentUserValue != null)
                        {
                            string sessionID = currentUserValue.Value;

                            IDeviceDAO deviceDao = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                            var device = deviceDao.GetDeviceByUniqueID(clientID);

                            if (device != null)
                            {
                                var dordalixWcfService = new WCFServiceBase();
                                UserSession userSession = dordalixWcfService.VerifySession(sessionID);
                                if (userSession != null)
                                {
                                    // The options are decrypted, updated and re-encrypted as a
                                    // whole, then saved for the device.
                                    var userOptions = UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(userSession.Options));
                                    userOptions.UserPassword = lookingUp.Value;
                                    userSession.Options = SecureDataHelper.EncryptData(userOptions.ToXml());
                                    DeviceUserSession.UpdateUserSessionForDevice(device, userSession);
                                }
                            }
                        }
                    }
                }
            }

            return adminFields;
        }

        /// <summary>
        /// Reports whether the server has moved the job past Submitted: Received is true for any
        /// other history status. With no history entry, or on an error that is logged and
        /// swallowed, Received keeps its default.
        /// </summary>
        public JavaMfpGetJobStatusResponse GetScanJobStatus(JavaMfpGetJobStatusRequest request)
        {
            var javaResponse = new JavaMfpGetJobStatusResponse();
            try
            {
                IJobHistoryDAO historyDao = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                JobHistory jobHistory = historyDao.GetByJobUniqueID(request.JobID);
                if (jobHistory != null)
                {
                    javaResponse.Received = !(jobHistory.Status == StatusType.Submitted);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // swallow
            }

            return javaResponse;
        }

        /// <summary>
        /// Sends a post-action event for a scan activity. Like EndJob it carries job, device,
        /// cancel and abort flags, locale and the device's index fields, plus EventType, but it
        /// calls UpdateTransaction. RetryOk and ErrorMessage come straight from the service
        /// response, and Result keeps its default.
        /// </summary>
        public JavaMfpResponse ScanActivityPostAction(JavaMfpScanActivityPostActionRequest request)
        {
            SetCurrentSession(request);

            using (var scanjobService = ServiceFactory.CreateScanJobService())
            {
                var scanJobService = scanjobService.Service;
                IList<JavaIndexField> fields = new List<JavaIndexField>();

                if (request != null)
                {
                    var sendImagesRequest = request;
                    fields = (sendImagesRequest.ShortcutDestination != null) ? sendImagesRequest.ShortcutDestination.IndexFields : fields;
                }

                var endTransactionRequest = new UpdateTransactionRequest
                {
                    TransactionUniqueID = request.JobID,
                    DeviceID = request.DeviceID,
                    SourceType = SourceType.Client,
                    Canceled = request.Canceled,
                    DeviceInfo = DeviceConverter.Convert(request),
                    Aborted = request.Aborted,
                    AbortedReason = request.AbortReason,
                    Locale = request.Language,
                    EventType = request.EventType,
                    
                };

                if ((fields != null) && (fields.Count > 0))
                {
                    endTransactionRequest.Fields = Administrative.Helpers.AdminDestinationFieldHelper.Instance.Convert(ConvertJavaIndexFields(fields));
                }

                if (request != null && request.ShortcutDestination != null)
                {
                    var sendImagesRequest = request;

                    var client = DestinationServiceHelper.CreateClientButton(sendImagesRequest.ShortcutDestination.ButtonContext, sendImagesRequest.ShortcutDestination.ButtonID);
                    endTransactionRequest.ButtonContext = client.ButtonContext;
                    endTransactionRequest.ShortcutUniqueID = client.ButtonID;
                }

                var response = scanJobService.UpdateTransaction(endTransactionRequest);

                var javaResponse = new JavaMfpResponse()
                {
                    RetryOk = response.RetryOk,
                    ErrorMessage = response.ErrorMessage
                };
    
                return javaResponse;
            }
        }
    }
}
