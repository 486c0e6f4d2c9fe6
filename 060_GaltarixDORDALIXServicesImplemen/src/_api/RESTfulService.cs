/*
 * Exposes an HTTP device API through which registered client devices register, sign users in and
 * out, list and validate shortcut and destination buttons, and submit scan jobs page by page.
 * Nearly every public operation follows the same path. It pushes the request locale as the thread
 * culture and calls CheckDeviceLicense to find the device by client ID and require it to be
 * licensed. It then accepts the session ID as either a user session or a device session, and
 * resolves the button ID through DestinationServiceHelper.GetDestinationShortcut. Finally it
 * builds a request for JavaDeviceService or DestinationService and maps the reply back into a
 * RESTful response. A scan job runs in order: StartJob creates the transaction, the image methods
 * deliver pages whose numbers ValidatePageId and ValidatePageIdAndPartId check, and EndJob closes
 * it. The only instance state is the cached limited-user-license flag, which CheckDeviceLicense
 * and GetGlobalDestinations both read and write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Galtarix.Common.Logging;
using Galtarix.Common.Security;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Settings.Export;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.Helpers.Converters;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF._api;
using Galtarix.DORDALIX.DataModel.WCF._api.Request;
using Galtarix.DORDALIX.DataModel.WCF._api.Response;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataModel.WCF.Legacy;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Request;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Response;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Licensing;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.WCF;
using Galtarix.DORDALIX.Services.Contracts._api;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Services.Implementation.Legacy;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Globalization;

namespace Galtarix.DORDALIX.Services.Implementation._api
{
    /// <summary>
    /// Allowed lets the host run this service with or without ASP.NET compatibility mode; the code
    /// below reaches the incoming HTTP request only through WebOperationContext in
    /// GetSubmitImageRequest.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class RESTfulService : IRESTfulService
    {
        #region Private Fields

        /// <summary>
        /// One logger shared by all instances of the service. Every catch block below writes the
        /// exception message through it before turning the failure into an error response; the
        /// inner license-step catch logs at debug level only.
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(RESTfulService));

        /// <summary>
        /// true if the system license has limited user access and there are
        /// more license users than conncurrent license users
        /// </summary>
        private bool? _hasLimitedUserLicense = null;

        #endregion Private Fields

        #region Private Variables

        /// <summary>
        /// Name of the multipart form part whose text value holds the JSON metadata that
        /// GetSubmitImageRequest deserializes into the typed send-images request.
        /// </summary>
        private const string REQUEST_PARAM_METADATA = "Metadata";

        /// <summary>
        /// Name of the multipart form part that carries the uploaded image file in the stream
        /// variants of image submission.
        /// </summary>
        private const string REQUEST_PARAM_IMAGE = "Image";

        #endregion Private Variables

        #region Public Methods

        /// <summary>
        /// Login with specific clientID by credentials. If login with credentials successfully,
        /// server side will create session for clientID,
        /// the session will alive based on Auto Logout Time configuration.
        /// Session GUID is returned by RESTfulUserLoginResponse.SessionID.
        /// If login without credentials successfully, server side will create a session for anonymous user
        /// and return Session GUID as well by RESTfulUserLoginResponse.SessionID.
        /// </summary>
        /// <param name="request">RESTfulUserLoginRequest</param>
        /// <returns>RESTfulUserLoginResponse</returns>
        public RESTfulUserLoginResponse Login(RESTfulUserLoginRequest request)
        {
            // The switch is disposed when the using block ends, so everything inside it, including
            // the catch below, runs under the culture pushed for request.Locale. A null request
            // makes this line throw before the try is entered, so that exception leaves the method
            // instead of becoming an error response.
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                try
                {
                    Device device = null;
                    // Login is one of the three calls that pass validateLicenseCounts and
                    // updateAccessedTime as true. It therefore re-runs the license count check,
                    // refreshing _hasLimitedUserLicense, and stamps the device's accessed time
                    // before any credential is examined. An unregistered or unlicensed client is
                    // rejected here and never reaches Authenticate.
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(request.ClientID, request.Locale, out device, true, true);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulUserLoginResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    #region Authentification

                    // Authenticate builds its own response for both outcomes: wrong credentials
                    // come back as UsernameOrPasswordInvalid with no session ID rather than as an
                    // exception, so only unexpected errors reach the catch below.
                    return Authenticate(request);

                    #endregion Authentification
                }
                catch (Exception ex)
                {
                    Logger.Error("Authentication failed: " + ex.Message);
                    return new RESTfulUserLoginResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Log user off with specific session GUID.
        /// </summary>
        /// <param name="sessionId">session GUID</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulResponse Logout(string sessionId, string locale)
        {
            // Logout accepts only user sessions. Unlike the button and job operations it does not
            // fall back to a device session, so a device-session GUID is reported as
            // SessionIDInvalid.
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    // IsValidGuid guards the lookup: a null, empty or malformed ID leaves session
                    // null without touching the DAO and lands in the SessionIDInvalid branch
                    // below.
                    if (IsValidGuid(sessionId))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(sessionId);
                    }
                    if (session == null)
                    {
                        RESTfulResponse sessionIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid, ServiceResources.ErrorMsgSessionIDInvalid);
                        return sessionIDInvalidResponse;
                    }

                    // The raw sessionId string, not the loaded session object, is passed to
                    // EndUserSession; the lookup above only proves that the session exists.
                    DeviceUserSession.EndUserSession(sessionId);
                    return new RESTfulResponse(0, string.Empty, false);
                }
                catch (Exception ex)
                {
                    Logger.Error("Logout failed: " + ex.Message);
                    return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Get a global/personal button configuartion and all index fields configuration for a button
        /// This function is the combination of RESTfulService.GetIndexFields and RESTfulService.GetScanSettings.
        /// </summary>
        /// <param name="id">ID of the button</param>
        /// <param name="sessionID">session GUID</param>
        /// <param name="clientID">ClientID</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulGetIndexFieldsResponse</returns>
        public RESTfulGetShortcutResponse GetShortcut(string id, string sessionID, string clientID, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    Device device = null;
                    // Non-login operations pass validateLicenseCounts as false, so only
                    // registration and the stored Licensed flag are checked; license counts are
                    // not recomputed and the accessed time is not updated. When ErrorCode is 0 the
                    // out device is non-null, and the code below relies on that.
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(clientID, locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulGetShortcutResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    // Session resolution shared by all button and job operations: the ID is tried
                    // first as a user session and, failing that, as a device session. A device
                    // session alone is enough to go on, but session stays null, so every User
                    // field built further down is string.Empty in that case.
                    if (IsValidGuid(sessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(sessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(sessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(sessionID);
                        }

                        // The call is rejected only when neither kind of session matches; the
                        // device session found here is not used afterwards.
                        if (tempSession == null)
                        {
                            RESTfulGetShortcutResponse sessionIDInvalidResponse = new RESTfulGetShortcutResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    // GetShortcutDestinationById returns null when the ID matches neither a
                    // destination nor a shortcut. The converted object is kept: its ShortcutType
                    // becomes the ButtonContext of the configuration request, and the whole object
                    // is attached to the response as ShortcutDestination.
                    RESTfulShortcutDestination shortcutDest = GetShortcutDestinationById(id);
                    if (shortcutDest == null)
                    {
                        RESTfulGetShortcutResponse destinationInvalidResponse = new RESTfulGetShortcutResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    DestinationService destService = new DestinationService();
                    // The index field helper takes the device type found by the license check;
                    // this is the only place GetShortcut uses the device record.
                    RESTfulAdminIndexFieldHelper indexFieldHelper = new RESTfulAdminIndexFieldHelper(device.DeviceType);
                    RESTfulScanSettingsHelper scanHelper = new RESTfulScanSettingsHelper();
                    // The same locale string fills both Locale and Language. Credential carries
                    // only a user name, which is empty when the caller holds just a device
                    // session; no password is set for a button configuration request.
                    ButtonConfigurationRequest req = new ButtonConfigurationRequest
                    {
                        SessionID = sessionID,
                        Button = new ClientButton
                        {
                            ButtonID = id,
                            ButtonContext = shortcutDest.ShortcutType
                        },
                        Credential = new ButtonConfigurationRequestUserCredential
                        {
                            User = session != null ? session.UserID : string.Empty
                        },
                        DeviceID = clientID,
                        Locale = locale,
                        Language = locale
                    };
                    ButtonConfigurationResponse buttonConfigResponse = destService.GetButtonConfiguration(req);
                    // CanRetry comes from the configuration result alone: any non-zero ErrorCode
                    // is reported as retryable, and zero as not retryable.
                    bool canRetry = (buttonConfigResponse.ErrorCode == 0 ? false : true);
                    RESTfulGetShortcutResponse response = new RESTfulGetShortcutResponse(buttonConfigResponse.ErrorCode, buttonConfigResponse.ErrorMessage, canRetry);
                    // These conversions run whatever ErrorCode came back, so a failed
                    // configuration still has its fields and settings mapped. Scan settings pass
                    // through two helpers: the admin helper turns the service's settings into
                    // ScanSettingsXml, and the RESTful helper turns that into the response shape.
                    ScanSettingsXml scanSettingsXml = AdminScanSettingHelper.Instance.Convert(buttonConfigResponse.ScanSettings);
                    response.IndexFields = indexFieldHelper.Convert(buttonConfigResponse.Fields);
                    response.ScanSettings = scanHelper.Convert(scanSettingsXml);
                    response.ShortcutDestination = shortcutDest;
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Get shortcut failed: " + ex.Message);
                    return new RESTfulGetShortcutResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Get shortcut by id
        /// </summary>
        /// <param name="id">id to find shortcut</param>
        /// <returns>RESTfulShortcutDestination</returns>
        private RESTfulShortcutDestination GetShortcutDestinationById(string id)
        {
            // The helper returns a three-part tuple. Item1 is the button type, where -1 means
            // nothing matched the ID; Item2 holds the destination and Item3 the shortcut. Item1
            // decides which of the two entities is read.
            var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(id);
            if (foundDestinationShortcut.Item1 == -1)
            {
                return null;
            }
            else
            {
                RESTfulShortcutDestination tempShortcutDestination;
                // Shortcut-typed entries are converted from Item3 with the shortcut helper. Every
                // other type is treated as a destination and converted from Item2.
                // HasValidationScript is always computed from the same entity that was converted.
                if (foundDestinationShortcut.Item1 == Destination.DESTINATION_TYPE_SHORTCUT)
                {
                    tempShortcutDestination = new RESTfulShortcutHelper().Convert(foundDestinationShortcut.Item3);

                    tempShortcutDestination.HasValidationScript = ClientButtonConverter.HasValidationScript(foundDestinationShortcut.Item3);
                }
                else
                {
                    tempShortcutDestination = new RESTfulDestinationHelper().Convert(foundDestinationShortcut.Item2);
                    tempShortcutDestination.HasValidationScript = ClientButtonConverter.HasValidationScript(foundDestinationShortcut.Item2);
                }

                return tempShortcutDestination;
            }
        }

        /// <summary>
        /// Get index fields configuration for a button
        /// </summary>
        /// <param name="id">ID of the button</param>
        /// <param name="sessionID">session GUID</param>
        /// <param name="clientID">ClientID</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulGetIndexFieldsResponse</returns>
        public RESTfulGetIndexFieldsResponse GetIndexFields(string id, string sessionID, string clientID, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(clientID, locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulGetIndexFieldsResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(sessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(sessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(sessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(sessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulGetIndexFieldsResponse sessionIDInvalidResponse = new RESTfulGetIndexFieldsResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    // Here the raw tuple is used rather than GetShortcutDestinationById, because
                    // the request below needs only the numeric button type, which goes out as
                    // ButtonContext.
                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(id);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulGetIndexFieldsResponse destinationInvalidResponse = new RESTfulGetIndexFieldsResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    // The Java-side request identifies the device by client ID plus the host name
                    // and IP from the stored device record, not from the caller. It identifies the
                    // button by GlobalID and the type code.
                    JavaMfpGetIndexFieldsRequest request = new JavaMfpGetIndexFieldsRequest
                    {
                        SessionID = sessionID,
                        ButtonContext = destinationType,
                        DeviceID = clientID,
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        Language = locale,
                        GlobalID = id,
                        User = session != null ? session.UserID : string.Empty
                    };
                    JavaDeviceService jdservice = new JavaDeviceService();
                    JavaMfpGetIndexFieldsResponse tmpResp = jdservice.GetIndexFields(request);
                    RESTfulIndexFieldHelper helper = new RESTfulIndexFieldHelper();
                    // Result is cast to int to become the REST error code, and RetryOk becomes
                    // CanRetry, so the device sees the downstream status as it was returned.
                    RESTfulGetIndexFieldsResponse response = new RESTfulGetIndexFieldsResponse((int)tmpResp.Result, tmpResp.ErrorMessage, tmpResp.RetryOk)
                    {
                        IndexFields = helper.Convert(tmpResp.IndexFields)
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Get index fields failed: " + ex.Message);
                    return new RESTfulGetIndexFieldsResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Get scan settings for a button
        /// </summary>
        /// <param name="id">ID of the button</param>
        /// <param name="sessionID">Session GUID</param>
        /// <param name="clientID">ClientID</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulGetScanSettingsResponse</returns>
        public RESTfulGetScanSettingsResponse GetScanSettings(string id, string sessionID, string clientID, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(clientID, locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulGetScanSettingsResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(sessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(sessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(sessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(sessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulGetScanSettingsResponse sessionIDInvalidResponse = new RESTfulGetScanSettingsResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(id);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulGetScanSettingsResponse destinationInvalidResponse = new RESTfulGetScanSettingsResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    // Scan settings are built locally instead of through the Java service. Both
                    // tuple entities are passed along with the supported culture of the switch
                    // pushed above, and only Item1 of the returned pair is used; the export
                    // settings are ignored.
                    Tuple<ScanSettingsXml, ExportSettingsXml> scanAndExportSettingsXml = DestinationService.GetScanAndExportSettingsXml(foundDestinationShortcut.Item2,
                    foundDestinationShortcut.Item3, DordalixThreadCultureSwitch.Current.SupportedCulture);
                    RESTfulScanSettingsHelper scanHelper = new RESTfulScanSettingsHelper();
                    // Success is fixed at code 0 with no message. A failure in building or
                    // converting the settings surfaces as an exception and is mapped to a general
                    // error below, where CanRetry is explicitly false.
                    RESTfulGetScanSettingsResponse response = new RESTfulGetScanSettingsResponse(0, null, false)
                    {
                        ScanSettings = scanHelper.Convert(scanAndExportSettingsXml.Item1)
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Get ScanSettings failed: " + ex.Message);
                    return new RESTfulGetScanSettingsResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message), false);
                }
            }
        }

        /// <summary>
        /// Get customization icon for a button
        /// </summary>
        /// <param name="id">ID of the button</param>
        /// <param name="sessionID">session GUID</param>
        /// <param name="clientID">ClientID</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulCustomIconResponse</returns>
        public RESTfulCustomIconResponse GetCustomizationIcon(string id, string sessionID, string clientID, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(clientID, locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulCustomIconResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(sessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(sessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(sessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(sessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulCustomIconResponse sessionIDInvalidResponse = new RESTfulCustomIconResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(id);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulCustomIconResponse destinationInvalidResponse = new RESTfulCustomIconResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    // The icon file name is read from the CustomIcon option of either the shortcut
                    // or the destination, chosen by the type code. The Java service then fetches
                    // the image that belongs to that name.
                    string iconFileName = string.Empty;
                    if (destinationType == Shortcut.DESTINATION_TYPE_SHORTCUT)
                    {
                        ShortcutOptionsXml xmlOptions = AdminShortcutHelper.Instance.ConvertOptions(foundDestinationShortcut.Item3);
                        iconFileName = xmlOptions.CustomIcon;
                    }
                    else
                    {
                        DestinationOptionsXml xmlOptions = AdminDestinationHelper.Instance.ConvertOptions(foundDestinationShortcut.Item2);
                        iconFileName = xmlOptions.CustomIcon;
                    }
                    // Only the file name is set on the icon request; no session, user or device
                    // fields travel with it.
                    JavaMfpCustomIconRequest request = new JavaMfpCustomIconRequest { FileName = iconFileName };
                    JavaDeviceService service = new JavaDeviceService();
                    JavaMfpCustomIconResponse tmpResp = service.GetCustomizationIcon(request);
                    RESTfulCustomIconResponse response = new RESTfulCustomIconResponse((int)tmpResp.Result, tmpResp.ErrorMessage, tmpResp.RetryOk)
                    {
                        Image = tmpResp.Image
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Get Customization Icon failed: " + ex.Message);
                    return new RESTfulCustomIconResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Get shortcut\destination version
        /// </summary>
        /// <param name="id">ID of the button</param>
        /// <param name="sessionID">session GUID</param>
        /// <param name="clientID">ClientID</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulGetShortcutVersionResponse</returns>
        public RESTfulGetShortcutVersionResponse GetShortcutVersion(string id, string sessionID, string clientID, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(clientID, locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulGetShortcutVersionResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(sessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(sessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(sessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(sessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulGetShortcutVersionResponse sessionIDInvalidResponse = new RESTfulGetShortcutVersionResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    // The version is FormVersion of the converted shortcut or destination, so this
                    // call needs only the lookup and conversion and makes no call to the Java
                    // service.
                    RESTfulShortcutDestination shortcutDest = GetShortcutDestinationById(id);
                    if (shortcutDest == null)
                    {
                        RESTfulGetShortcutVersionResponse destinationInvalidResponse = new RESTfulGetShortcutVersionResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    RESTfulGetShortcutVersionResponse response = new RESTfulGetShortcutVersionResponse(0, null, false)
                    {
                        Version = shortcutDest.FormVersion
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Get shortcut version failed: " + ex.Message);
                    return new RESTfulGetShortcutVersionResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Validate the index fields for a button
        /// </summary>
        /// <param name="request">RESTfulValidateFieldRequest</param>
        /// <param name="id">ID of the button</param>
        /// <param name="fieldName">Name of the index field</param>
        /// <returns>RESTfulValidateFieldResponse</returns>
        public RESTfulValidateFieldResponse ValidateIndexField(RESTfulValidateFieldRequest request, string id, string fieldName)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(request.ClientID, request.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulValidateFieldResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(request.SessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(request.SessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(request.SessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(request.SessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulValidateFieldResponse sessionIDInvalidResponse = new RESTfulValidateFieldResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(id);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulValidateFieldResponse destinationInvalidResponse = new RESTfulValidateFieldResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    // The field to validate is picked from the submitted list by exact,
                    // case-sensitive name match, and the first match wins if names repeat. A null
                    // IndexFields list makes the foreach throw, which the catch reports as a
                    // general error.
                    RESTfulIndexField requestIndexField = null;
                    foreach (RESTfulIndexField indexField in request.IndexFields)
                    {
                        if (indexField.Name == fieldName)
                        {
                            requestIndexField = indexField;
                            break;
                        }
                    }

                    // If fieldName matches none of the submitted fields, validation stops with
                    // CurrentFieldInvalid before any downstream call is made.
                    if (requestIndexField == null)
                    {
                        RESTfulValidateFieldResponse destinationInvalidResponse = new RESTfulValidateFieldResponse(Constants.RESTfulWebServiceErrorCodes.CurrentFieldInvalid,
                          ServiceResources.ErrorMsgNoCurrentIndexFieldSpecified);
                        return destinationInvalidResponse;
                    }

                    RESTfulIndexFieldHelper helper = new RESTfulIndexFieldHelper();
                    // The matched field is sent twice: converted alone as CurrentField, and again
                    // inside the full IndexFields list, so the service receives both the field
                    // under validation and the whole form. Context is fixed to ButtonBar for every
                    // call through this method.
                    JavaMfpGetDynamicFieldsAndValidateRequest jrequest = new JavaMfpGetDynamicFieldsAndValidateRequest
                    {
                        SessionID = request.SessionID,
                        ButtonContext = destinationType,
                        DeviceID = request.ClientID,
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        Language = request.Locale,
                        GlobalID = id,
                        User = session != null ? session.UserID : string.Empty,
                        CurrentField = helper.Convert(requestIndexField),
                        IndexFields = helper.Convert(request.IndexFields),
                        Context = (int)JavaMfpRequest.RequestContext.ButtonBar,
                    };
                    JavaDeviceService jdservice = new JavaDeviceService();
                    // The response carries the field list converted back from the service's reply,
                    // not the list the client sent, together with the service's ValidateOnly flag.
                    JavaMfpGetDynamicFieldsAndValidateResponse tmpResp = jdservice.GetDynamicFieldsAndValidate(jrequest);
                    RESTfulIndexFieldHelper respHelper = new RESTfulIndexFieldHelper();
                    RESTfulValidateFieldResponse response = new RESTfulValidateFieldResponse((int)tmpResp.Result, tmpResp.ErrorMessage, tmpResp.RetryOk)
                    {
                        IndexFields = respHelper.Convert(tmpResp.IndexFields),
                        IsValidateOnly = tmpResp.ValidateOnly
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Validate index field failed: " + ex.Message);
                    return new RESTfulValidateFieldResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Validate the required index field for a button
        /// </summary>
        /// <param name="request">RESTfulValidateFormRequest</param>
        /// <param name="id">ID of the button</param>
        /// <returns>RESTfulValidateFormResponse</returns>
        public RESTfulValidateFormResponse ValidateForm(RESTfulValidateFormRequest request, string id)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(request.ClientID, request.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulValidateFormResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(request.SessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(request.SessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(request.SessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(request.SessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulValidateFormResponse sessionIDInvalidResponse = new RESTfulValidateFormResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(id);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulValidateFormResponse destinationInvalidResponse = new RESTfulValidateFormResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    RESTfulIndexFieldHelper helper = new RESTfulIndexFieldHelper();
                    // This request names the device through DeviceMac and the button through
                    // ButtonID, where the index-field and validate-field calls use DeviceID and
                    // GlobalID. The values are the same client ID and button ID.
                    JavaMfpValidateFormRequest jrequest = new JavaMfpValidateFormRequest
                    {
                        SessionID = request.SessionID,
                        ButtonContext = destinationType,
                        DeviceMac = request.ClientID,
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        Language = request.Locale,
                        ButtonID = id,
                        User = session != null ? session.UserID : string.Empty,
                        IndexFields = helper.Convert(request.IndexFields)
                    };
                    JavaDeviceService jdservice = new JavaDeviceService();
                    JavaMfpValidateFormResponse tmpResp = jdservice.ValidateForm(jrequest);
                    // IsValid is computed here rather than taken from the service. It becomes
                    // false as soon as one returned field has a non-blank ErrorMessage, and stays
                    // true for an empty list. For example, three fields whose messages are empty,
                    // a single space and "required" give false, because the third is non-blank. It
                    // does not depend on Result, so a successful call can still report IsValid
                    // false.
                    bool canProceed = true;
                    foreach (JavaIndexField field in tmpResp.IndexFields)
                    {
                        if (!string.IsNullOrWhiteSpace(field.ErrorMessage))
                        {
                            canProceed = false;
                            break;
                        }
                    }
                    RESTfulValidateFormResponse response = new RESTfulValidateFormResponse((int)tmpResp.Result, tmpResp.ErrorMessage, tmpResp.RetryOk)
                    {
                        IndexFields = helper.Convert(tmpResp.IndexFields),
                        IsValid = canProceed
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Validate form failed: " + ex.Message);
                    return new RESTfulValidateFormResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Lookup the list for a index field of a button
        /// </summary>
        /// <param name="request">RESTfulLookupRequest</param>
        /// <param name="id">ID of the button</param>
        /// <param name="fieldName">Name of the index field</param>
        /// <param name="searchstring">Search string</param>
        /// <returns>RESTfulLookupResponse</returns>
        public RESTfulLookupResponse Lookup(RESTfulLookupRequest request, string id, string fieldName, string searchstring)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(request.ClientID, request.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulLookupResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(request.SessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(request.SessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(request.SessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(request.SessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulLookupResponse sessionIDInvalidResponse = new RESTfulLookupResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(id);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulLookupResponse destinationInvalidResponse = new RESTfulLookupResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    RESTfulIndexFieldHelper helper = new RESTfulIndexFieldHelper();
                    // Besides the form state, the lookup request carries the field being searched
                    // (fieldName from the route), the search text and the list name taken from
                    // LookupType. Results are mapped with the search-list entry helper rather than
                    // the index field helper.
                    JavaMfpLookupRequest jrequest = new JavaMfpLookupRequest
                    {
                        SessionID = request.SessionID,
                        ButtonContext = destinationType,
                        DeviceID = request.ClientID,
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        Language = request.Locale,
                        ButtonID = id,
                        User = session != null ? session.UserID : string.Empty,
                        IndexFields = helper.Convert(request.IndexFields),
                        CurrentFieldName = fieldName,
                        SearchString = searchstring,
                        LookupListName = request.LookupType
                    };
                    JavaDeviceService jdservice = new JavaDeviceService();
                    JavaMfpLookupResponse tmpResp = jdservice.Lookup(jrequest);
                    RESTfulSearchListEntryHelper respHelper = new RESTfulSearchListEntryHelper();
                    RESTfulLookupResponse response = new RESTfulLookupResponse((int)tmpResp.Result, tmpResp.ErrorMessage, tmpResp.RetryOk)
                    {
                        SearchResults = respHelper.Convert(tmpResp.SearchResults)
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Lookup failed: " + ex.Message);
                    return new RESTfulLookupResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        public RESTfulLookupResponse Lookup2(RESTfulLookupRequest request, string id, string fieldName, string searchstring)
        {
            // Second entry point with identical behaviour: all arguments are forwarded unchanged,
            // so any change to Lookup applies to both.
            return Lookup(request, id, fieldName, searchstring);
        }

        /// <summary>
        /// Start a peronsonal/global job
        /// </summary>
        /// <param name="request">RESTfulStartJobRequest</param>
        /// <returns>RESTfulStartJobResponse</returns>
        public RESTfulStartJobResponse StartJob(RESTfulStartJobRequest request)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(request.ClientID, request.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulStartJobResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(request.SessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(request.SessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(request.SessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(request.SessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulStartJobResponse sessionIDInvalidResponse = new RESTfulStartJobResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(request.ShortcutID);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulStartJobResponse destinationInvalidResponse = new RESTfulStartJobResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    // A caller may supply its own job ID; it is rejected with JobIdIsExisting if
                    // job history already holds that ID. A blank JobID skips this check and is
                    // passed on as it is.
                    if (!string.IsNullOrWhiteSpace(request.JobID))
                    {
                        IJobHistoryDAO jobHistoryDao = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                        var jobHistory = jobHistoryDao.GetByJobUniqueID(request.JobID);
                        if (jobHistory != null)
                        {
                            RESTfulStartJobResponse jobIdInvalidResponse = new RESTfulStartJobResponse(Constants.RESTfulWebServiceErrorCodes.JobIdIsExisting,
                              string.Format(ServiceResources.ErrorMsgJobIdIsExisting, request.JobID));
                            return jobIdInvalidResponse;
                        }
                    }

                    RESTfulIndexFieldHelper helper = new RESTfulIndexFieldHelper();
                    // The button is sent together with the form's converted index fields, so the
                    // job starts with the field values entered on the device.
                    JavaShortcutDestination javaShortcutDest = new JavaShortcutDestination
                    {
                        ButtonContext = destinationType,
                        ButtonID = request.ShortcutID,
                        IndexFields = helper.Convert(request.IndexFields)
                    };
                    // DeviceMac and DeviceID both hold the client ID. The device type sent is
                    // always the Mfp name, whatever type the stored device record has.
                    JavaMfpSendImagesRequest requestSubmit = new JavaMfpSendImagesRequest
                    {
                        SessionID = request.SessionID,
                        DeviceMac = request.ClientID,
                        DeviceID = request.ClientID,
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        Language = request.Locale,
                        User = session != null ? session.UserID : string.Empty,
                        ShortcutDestination = javaShortcutDest,
                        JobID = request.JobID,
                        DeviceType = DeviceType.Mfp.ToString()
                    };

                    // The user's e-mail address comes from the session options, which are stored
                    // encrypted: they are decrypted to XML and then parsed. Without a user
                    // session, or with blank options, the address stays empty.
                    string userEmailAddress = string.Empty;
                    if ((session != null) && !string.IsNullOrWhiteSpace(session.Options))
                    {
                        UserSessionOptionsXml options = UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(session.Options));
                        userEmailAddress = options.UserEmailAddress;
                    }

                    // CurrentSession is assigned before jdservice.StartJob runs, so code reached
                    // through that call sees this request's user, e-mail, host and IP. The user
                    // name fills all three identity slots.
                    DordalixSession.CurrentSession = new DordalixSession(requestSubmit.User, requestSubmit.User, requestSubmit.User,
                      requestSubmit.Password, userEmailAddress, requestSubmit.DeviceHostname, requestSubmit.DeviceIP, DordalixSession.ModuleName.Mfp);
                    JavaDeviceService jdservice = new JavaDeviceService();
                    // Both the destination (Item2) and the shortcut (Item3) from the lookup are
                    // passed. The response's JobID is the TransactionUniqueID returned here; the
                    // image and EndJob calls load the transaction by that unique ID, so the client
                    // must send it back as transactionID.
                    StartTransactionResponse tmpResp = jdservice.StartJob(requestSubmit, foundDestinationShortcut.Item2, foundDestinationShortcut.Item3, true);
                    bool canRetry = (tmpResp.ErrorCode == 0 ? false : true);
                    RESTfulStartJobResponse response = new RESTfulStartJobResponse(tmpResp.ErrorCode, tmpResp.ErrorMessage, canRetry)
                    {
                        JobID = tmpResp.TransactionUniqueID
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Start job failed: " + ex.Message);
                    return new RESTfulStartJobResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Send an image to server.
        /// </summary>
        /// <param name="request">RESTfulSendImagesRequest</param>
        /// <param name="transactionID">Job ID</param>
        /// <param name="pageID">Page number</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulResponse SendImages(RESTfulSendImagesRequest request, string transactionID, string pageID)
        {
            // Here the try encloses the culture switch, so an exception while reading
            // request.Locale or pushing the culture also becomes a general error response. The
            // other image methods and EndJob use the same layout.
            try
            {
                using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
                {
                    #region ValidateSessionToken

                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(request.ClientID, request.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return licenseCheckResult;
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(request.SessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(request.SessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(request.SessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(request.SessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulResponse sessionIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    #endregion ValidateSessionToken

                    #region ValidateDestinationShortcut

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(request.ShortcutID);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulResponse destinationInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    #endregion ValidateDestinationShortcut

                    // The job must already exist: the transaction created by StartJob is loaded by
                    // the transactionID from the route, and an unknown ID ends with JobIdInvalid.
                    ITransactionDAO daoTransaction = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                    Transaction trans = daoTransaction.GetTransactionByUniqueID(transactionID);
                    if (trans == null)
                    {
                        RESTfulResponse jobIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.JobIdInvalid,
                         ServiceResources.ErrorMsgJobIDInvalid);
                        return jobIDInvalidResponse;
                    }

                    // pageID arrives as text; a non-numeric value makes int.Parse throw, and the
                    // outer catch reports it as a general error. A page out of sequence is
                    // returned with CanRetry true, so the client may resend with the expected
                    // number.
                    Tuple<int, string> pageIdStatus = ValidatePageId(int.Parse(pageID), trans);
                    string errorMsg = pageIdStatus.Item2;
                    if (!string.IsNullOrWhiteSpace(errorMsg))
                    {
                        return new RESTfulResponse(pageIdStatus.Item1, pageIdStatus.Item2, true);
                    }

                    // ImageStream is left null because this variant carries the image in the
                    // request body's Image field. The page number goes out as PartNumber.
                    JavaMfpSubmitRequest submitRequest = new JavaMfpSubmitRequest
                    {
                        DeviceMac = request.ClientID,
                        DeviceID = request.ClientID,
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        DocumentNote = request.DocumentNote,
                        Image = request.Image,
                        ImageStream = null,
                        SessionID = request.SessionID,
                        JobID = transactionID,
                        PartNumber = int.Parse(pageID),
                        User = session != null ? session.UserID : string.Empty
                    };
                    JavaDeviceService service = new JavaDeviceService();
                    // No CurrentSession is set before this call, unlike StartJob and
                    // SubmitImageByPart. The stored device record and the transaction are passed
                    // through to the Java service.
                    ScanPageResponse submitResponse = service.ScanSingleImageBase64(submitRequest, trans, true, device);
                    bool canRetry = (submitResponse.ErrorCode == 0 ? false : true);
                    RESTfulResponse response = new RESTfulResponse(submitResponse.ErrorCode, submitResponse.ErrorMessage, canRetry);
                    return response;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Send images failed: " + ex.Message);
                return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
            }
        }

        /// <summary>
        /// Send an image part to server.
        /// </summary>
        /// <param name="request">RESTfulSendImagesByPartRequest</param>
        /// <param name="transactionID">Job ID</param>
        /// <param name="pageID">Page number</param>
        /// <param name="partID">Part number</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulResponse SendImagesByPart(RESTfulSendImagesByPartRequest request, string transactionID, string pageID, string partID)
        {
            try
            {
                using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
                {
                    #region ValidateSessionToken

                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(request.ClientID, request.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return licenseCheckResult;
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(request.SessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(request.SessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(request.SessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(request.SessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulResponse sessionIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    #endregion ValidateSessionToken

                    #region ValidateDestinationShortcut

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(request.ShortcutID);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulResponse destinationInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    #endregion ValidateDestinationShortcut

                    ITransactionDAO daoTransaction = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                    Transaction trans = daoTransaction.GetTransactionByUniqueID(transactionID);
                    if (trans == null)
                    {
                        RESTfulResponse jobIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.JobIdInvalid,
                         ServiceResources.ErrorMsgJobIDInvalid);
                        return jobIDInvalidResponse;
                    }

                    // Page and part are checked together. The page must be the one after those
                    // already stored, and the part must be the one after the partial pages
                    // recorded for this transaction.
                    Tuple<int, string> ids = ValidatePageIdAndPartId(int.Parse(pageID), int.Parse(partID), trans);
                    string errorMsg = ids.Item2;
                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        return new RESTfulResponse(ids.Item1, errorMsg, true);
                    }

                    // partID is 1-based in the route but ImagePartNumber is 0-based: part 1 is
                    // sent as 0 and part 2 as 1. Done is passed through from the request with each
                    // part. User is not set on this request.
                    JavaMfpSendImagesRequest bpSubmitRequest = new JavaMfpSendImagesRequest
                    {
                        DeviceMac = request.ClientID,
                        DeviceID = request.ClientID,
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        JobID = transactionID,
                        Image = request.Image,
                        ImagePartNumber = int.Parse(partID) - 1,
                        PartNumber = int.Parse(pageID),
                        DocumentNote = request.DocumentNote,
                        SessionID = request.SessionID,
                        Done = request.Done,
                    };
                    JavaDeviceService service = new JavaDeviceService();
                    // ScanPage handles the part; the response mirrors its ErrorCode, and any
                    // non-zero code is reported as retryable.
                    ScanPageResponse scanResponse = service.ScanPage(bpSubmitRequest, trans, true, device);
                    bool canRetry = (scanResponse.ErrorCode == 0 ? false : true);
                    RESTfulResponse response = new RESTfulResponse(scanResponse.ErrorCode, scanResponse.ErrorMessage, canRetry);
                    return response;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Send images by part failed: " + ex.Message);
                return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
            }
        }

        /// <summary>
        /// Send an image stream.
        /// </summary>
        /// <param name="request">Stream</param>
        /// <param name="transactionID">Job ID</param>
        /// <param name="pageID">Page number</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulResponse SendImageStream(Stream request, string transactionID, string pageID)
        {
            try
            {
                // The multipart body is parsed first, because locale, client and session are known
                // only from it. The Metadata part becomes the typed request and the file part is
                // returned as a rewound memory stream. Parsing sits inside the try, so a malformed
                // body becomes a general error.
                Tuple<RESTfulSendImagesRequest, Stream> tempRequest = GetSubmitImageRequest<RESTfulSendImagesRequest>(request);
                RESTfulSendImagesRequest payloadReqest = tempRequest.Item1;
                using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(payloadReqest.Locale))
                {
                    #region ValidateSessionToken

                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(payloadReqest.ClientID, payloadReqest.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return licenseCheckResult;
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(payloadReqest.SessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(payloadReqest.SessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(payloadReqest.SessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(payloadReqest.SessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulResponse sessionIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    #endregion ValidateSessionToken

                    #region ValidateDestinationShortcut

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(payloadReqest.ShortcutID);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulResponse destinationInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    #endregion ValidateDestinationShortcut

                    ITransactionDAO daoTransaction = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                    Transaction trans = daoTransaction.GetTransactionByUniqueID(transactionID);
                    if (trans == null)
                    {
                        RESTfulResponse jobIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.JobIdInvalid,
                         ServiceResources.ErrorMsgJobIDInvalid);
                        return jobIDInvalidResponse;
                    }

                    Tuple<int, string> tempTuple = ValidatePageId(int.Parse(pageID), trans);
                    string errorMsg = tempTuple.Item2;
                    if (!string.IsNullOrWhiteSpace(errorMsg))
                    {
                        return new RESTfulResponse(tempTuple.Item1, tempTuple.Item2, true);
                    }
                    // This stream variant fills both Image from the metadata and ImageStream from
                    // the uploaded file part before it calls ScanSingleImageStream.
                    JavaMfpSubmitRequest submitRequest = new JavaMfpSubmitRequest
                    {
                        DeviceMac = payloadReqest.ClientID,
                        DeviceID = payloadReqest.ClientID,
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        DocumentNote = payloadReqest.DocumentNote,
                        Image = payloadReqest.Image,
                        ImageStream = tempRequest.Item2,
                        SessionID = payloadReqest.SessionID,
                        JobID = transactionID,
                        PartNumber = int.Parse(pageID),
                        User = session != null ? session.UserID : string.Empty
                    };
                    JavaDeviceService service = new JavaDeviceService();
                    ScanPageResponse submitResponse = service.ScanSingleImageStream(submitRequest, trans, true, device);
                    bool canRetry = (submitResponse.ErrorCode == 0 ? false : true);
                    RESTfulResponse response = new RESTfulResponse(submitResponse.ErrorCode, submitResponse.ErrorMessage, canRetry);
                    return response;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Send images stream failed: " + ex.Message);
                return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
            }
        }

        /// <summary>
        /// Send an image part stream.
        /// </summary>
        /// <param name="request">Stream</param>
        /// <param name="transactionID">Job ID</param>
        /// <param name="pageID">Page number</param>
        /// <param name="partID">Part number</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulResponse SendPatialImageStream(Stream request, string transactionID, string pageID, string partID)
        {
            try
            {
                // Same parsing as SendImageStream, but the metadata is read as the by-part request
                // type, which also carries the Done flag that SubmitImageByPart forwards.
                Tuple<RESTfulSendImagesByPartRequest, Stream> tempRequest = GetSubmitImageRequest<RESTfulSendImagesByPartRequest>(request);
                RESTfulSendImagesByPartRequest payloadReqest = tempRequest.Item1;
                using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(payloadReqest.Locale))
                {
                    #region ValidateSessionToken

                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(payloadReqest.ClientID, payloadReqest.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return licenseCheckResult;
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(payloadReqest.SessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(payloadReqest.SessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(payloadReqest.SessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(payloadReqest.SessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulResponse sessionIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    #endregion ValidateSessionToken

                    #region ValidateDestinationShortcut

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(payloadReqest.ShortcutID);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulResponse destinationInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    #endregion ValidateDestinationShortcut

                    ITransactionDAO daoTransaction = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                    Transaction trans = daoTransaction.GetTransactionByUniqueID(transactionID);
                    if (trans == null)
                    {
                        RESTfulResponse jobIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.JobIdInvalid,
                         ServiceResources.ErrorMsgJobIDInvalid);
                        return jobIDInvalidResponse;
                    }

                    Tuple<int, string> ids = ValidatePageIdAndPartId(int.Parse(pageID), int.Parse(partID), trans);
                    string errorMsg = ids.Item2;
                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        return new RESTfulResponse(ids.Item1, errorMsg, true);
                    }
                    // The submission itself, including setting CurrentSession, is done by
                    // SubmitImageByPart. It receives the device, session, stream and transaction
                    // already loaded here, so none of them is looked up twice.
                    return SubmitImageByPart(device, payloadReqest, session, tempRequest.Item2, trans, pageID, partID);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Send partial images stream failed: " + ex.Message);
                return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
            }
        }

        /// <summary>
        /// EndJob
        /// </summary>
        public RESTfulResponse EndJob(RESTfulEndJobRequest request, string transactionID)
        {
            try
            {
                using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
                {
                    #region ValidateSessionToken

                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(request.ClientID, request.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return licenseCheckResult;
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(request.SessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(request.SessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession tempSession = null;
                        if (IsValidGuid(request.SessionID))
                        {
                            tempSession = deviceSessionDao.GetDeviceSessionByUniqueID(request.SessionID);
                        }

                        if (tempSession == null)
                        {
                            RESTfulResponse sessionIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                              ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    #endregion ValidateSessionToken

                    #region ValidateDestinationShortcut

                    var foundDestinationShortcut = DestinationServiceHelper.GetDestinationShortcut(request.ShortcutID);
                    int destinationType = foundDestinationShortcut.Item1;
                    if (destinationType == -1)
                    {
                        RESTfulResponse destinationInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.DestinationShortcutInvalid,
                          ServiceResources.ErrorMsgDestinationShortcutInvalid);
                        return destinationInvalidResponse;
                    }

                    #endregion ValidateDestinationShortcut

                    ITransactionDAO daoTransaction = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                    Transaction trans = daoTransaction.GetTransactionByUniqueID(transactionID);
                    if (trans == null)
                    {
                        RESTfulResponse jobIDInvalidResponse = new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.JobIdInvalid,
                         ServiceResources.ErrorMsgJobIDInvalid);
                        return jobIDInvalidResponse;
                    }

                    #region SetupDordalixSession

                    // EndJob makes no page or part check; it forwards the cancel, done and abort
                    // flags and the abort reason. User here is taken from session.Identity, while
                    // the other job calls use session.UserID.
                    JavaMfpSubmitRequest submitRequest = new JavaMfpSubmitRequest
                    {
                        DeviceID = request.ClientID,
                        DeviceMac = request.ClientID,
                        DeviceType = DeviceType.Mfp.ToString(),
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        JobID = transactionID,
                        Canceled = request.Cancelled,
                        Done = request.Done,
                        Aborted = request.Aborted,
                        AbortReason = request.AbortedReason,
                        User = session != null ? session.Identity : string.Empty
                    };

                    string userEmailAddress = string.Empty;
                    if ((session != null) && !string.IsNullOrWhiteSpace(session.Options))
                    {
                        UserSessionOptionsXml options = UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(session.Options));
                        userEmailAddress = options.UserEmailAddress;
                    }

                    // As in StartJob, CurrentSession is assigned before the Java service is
                    // called, with the same user name in all three identity slots.
                    DordalixSession.CurrentSession = new DordalixSession(submitRequest.User, submitRequest.User, submitRequest.User,
                      submitRequest.Password, userEmailAddress, submitRequest.DeviceHostname, submitRequest.DeviceIP, DordalixSession.ModuleName.Mfp);

                    #endregion SetupDordalixSession

                    JavaDeviceService service = new JavaDeviceService();
                    // The service's Result and RetryOk are passed back unchanged as ErrorCode and
                    // CanRetry.
                    JavaMfpResponse response = service.EndJob(submitRequest, trans, true);
                    return new RESTfulResponse((int)response.Result, response.ErrorMessage, response.RetryOk);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Send images stream failed: " + ex.Message);
                return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
            }
        }

        /// <summary>
        /// Get job status by job id
        /// </summary>
        /// <param name="transactionID">Job ID</param>
        /// <param name="clientID">ClientID</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulGetJobStatusResponse GetJobStatus(string transactionID, string clientID, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    Device device = null;
                    // Job status needs only a registered, licensed client; this method takes no
                    // session ID and checks none.
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(clientID, locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulGetJobStatusResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    // The status is read from the job history record with the given unique ID; a
                    // missing record yields JobIdInvalid.
                    IJobHistoryDAO jobHistoryDao = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                    var jobHistory = jobHistoryDao.GetByJobUniqueID(transactionID);
                    if (jobHistory == null)
                    {
                        RESTfulGetJobStatusResponse jobIDInvalidResponse = new RESTfulGetJobStatusResponse(Constants.RESTfulWebServiceErrorCodes.JobIdInvalid,
                          ServiceResources.ErrorMsgJobIDInvalid);
                        return jobIDInvalidResponse;
                    }

                    // The localized status names are fetched on each call, and GetJobStatusType
                    // indexes into them by the numeric status, so their order must match the
                    // status values.
                    List<KeyValuePair<string, string>> jobStatusList = ScanJobService.GetLocalizedJobHistoryStatusNames();
                    RESTfulStatusTypeItem statusType = GetJobStatusType(jobHistory, jobStatusList);
                    RESTfulGetJobStatusResponse response = new RESTfulGetJobStatusResponse(0, null, false)
                    {
                        Status = statusType
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Get job status failed: " + ex.Message);
                    return new RESTfulGetJobStatusResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Register device.
        /// </summary>
        /// <param name="request">RESTfulRegisterRequest</param>
        /// <param name="id">device client id</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulResponse Register(RESTfulRegisterRequest request, string id)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                try
                {
                    #region Validate ClientID

                    // id comes from the route; blank or whitespace-only IDs are rejected. A null
                    // id throws on Trim, and the catch returns it as a general error.
                    if (string.IsNullOrEmpty(id.Trim()))
                    {
                        return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.ClientIdInvalid, ServiceResources.ErrorMsgNoClientIDSpecified);
                    }

                    #endregion Validate ClientID

                    #region Validate API key

                    // The API key checks run in a fixed order, each with its own error code: no
                    // key configured on the server (ApiKeyEmpty), no key in the request
                    // (ApiKeyInvalidFormat), then a key that differs from the configured one.
                    // Registration therefore fails until a server key is configured.
                    string systemApiKey = SettingsManager.Instance.DordalixSystem.ApiKey;
                    if (string.IsNullOrEmpty(systemApiKey))
                    {
                        return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.ApiKeyEmpty, ServiceResources.ErrorMsgValidateAPIKey);
                    }

                    if (string.IsNullOrEmpty(request.APIKey))
                    {
                        return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.ApiKeyInvalidFormat, ServiceResources.ErrorMsgNoAPIKeySpecified);
                    }

                    // String.Equals compares ordinally and case-sensitively, so a key that differs
                    // only in letter case is rejected.
                    if (!request.APIKey.Equals(systemApiKey))
                    {
                        return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.ApikeyInvalid, string.Format(ServiceResources.ErrorMsgAPIKeyInvalid, request.APIKey));
                    }

                    #endregion Validate API key

                    DeviceType deviceType = DeviceType.Mfp;

                    // A device already found under this ID, as unique device ID or else as MAC
                    // address, cannot register again; the existing record has to be removed
                    // through Unregister first.
                    Device clientInfo = DeviceLookup(new ClientDevice { DeviceMac = id, DeviceID = id, DeviceType = deviceType });
                    if (clientInfo != null)
                    {
                        return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.ExistingRegistration, ServiceResources.ErrorMsgExistingRegistrationFound);
                    }

                    // Reserved can change the device type away from Mfp. The helper decodes it,
                    // and its checksum must equal CalculateSha1Hash of HostName, MACAddress,
                    // IPAddress, Name and MACAddress again, concatenated in that order. For host
                    // h, MAC m, IP i and name n, the hashed text is h+m+i+n+m. On a mismatch the
                    // type silently stays Mfp.
                    if (!string.IsNullOrEmpty(request.Reserved))
                    {
                        DeviceReservedHelper reservedHelper = new DeviceReservedHelper(request.Reserved, deviceType);
                        if (reservedHelper.Checksum == reservedHelper.CalculateSha1Hash(request.HostName + request.MACAddress + request.IPAddress + request.Name + request.MACAddress))
                        {
                            deviceType = reservedHelper.DeviceType;
                        }
                    }

                    string correctCaseUserName = string.Empty;
                    // When the system setting requires authentication for registration, a user
                    // name is mandatory and the credentials are verified with AuthenticateOnly
                    // set. The UserID on the resulting token, with the casing it holds, is later
                    // recorded as the new device's creator.
                    if (SettingsManager.Instance.DordalixSystem.IsAuthenticationRequiredForMfpRegistrationEnabled)
                    {
                        #region Validate Username

                        if (string.IsNullOrEmpty(request.UserName))
                        {
                            return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.UsernameEmpty, ServiceResources.ErrorMsgNoUsernameSpecified);
                        }

                        #endregion Validate Username

                        #region Validate Password

                        // Only the user name is trimmed; the password is passed exactly as sent.
                        AuthCredential authCred = new AuthCredential
                        {
                            UserId = request.UserName.Trim(),
                            Password = request.Password,
                            AuthenticateOnly = true
                        };

                        // The token is disposed when the block ends, after its UserID has been
                        // copied out.
                        using (IAuthenticationToken token = JavaDeviceService.ResolveUserToken(authCred, false))
                        {
                            if (!token.IsAuthenticated)
                            {
                                return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.WrongUsername, ServiceResources.ErrorMsgUsernameOrPasswordInvalid);
                            }

                            correctCaseUserName = token.UserID;
                        }

                        #endregion Validate Password
                    }
                    // The trimmed ID is stored, while the duplicate check above used the untrimmed
                    // one; DeviceLookup trims internally, so both refer to the same record.
                    return RegisterDevice(request, deviceType, id.Trim(), correctCaseUserName);
                }
                catch (Exception ex)
                {
                    Logger.Error("Register device failed: " + ex.Message);
                    return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Unregister device.
        /// </summary>
        /// <param name="id">device client id</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulResponse Unregister(string id, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    if (string.IsNullOrEmpty(id.Trim()))
                    {
                        return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.ClientIdInvalid, ServiceResources.ErrorMsgNoClientIDSpecified);
                    }

                    // No device type is set on this lookup, so a registered device with this ID,
                    // or with it as MAC address, is found whatever its type.
                    ClientDevice deviceToEvaluate = new ClientDevice { DeviceMac = id, DeviceID = id };
                    Device clientInfo = DeviceLookup(deviceToEvaluate);
                    if (clientInfo == null)
                    {
                        return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.RegistrationNotFound, ServiceResources.ErrorMsgNoExistingRegistrationFound);
                    }

                    IDeviceDAO daoDevice = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                    // The audit entry is written before the delete, while the full device record
                    // still exists in storage.
                    RPReporting.Reporting.CreateAdminAudit().DeviceRemove(clientInfo);
                    daoDevice.Delete(clientInfo);
                    return new RESTfulResponse(0, null, false);
                }
                catch (Exception ex)
                {
                    Logger.Error("Unregister device failed: " + ex.Message);
                    return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Get global destinations.
        /// </summary>
        /// <param name="id">device client id</param>
        /// <param name="sessionID">session GUID</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulGetShortcutsResponse</returns>
        public RESTfulGetGlobalShortcutsResponse GetGlobalDestinations(string id, string sessionID, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    Device device = null;
                    // Like Login and UpdateDeviveInfo, this entry point validates license counts
                    // and updates the accessed time. That also refreshes _hasLimitedUserLicense
                    // before the branch below reads it.
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(id, locale, out device, true, true);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulGetGlobalShortcutsResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    #region validate system resources

                    // A failed system resource check returns ErrorCode 2 with the legacy
                    // server-connection message and CanRetry false, before any session work is
                    // done.
                    if (DordalixSystemResourceChecker.CheckSystemResources().Code != SystemResourcesCheckCode.Success)
                    {
                        return new RESTfulGetGlobalShortcutsResponse
                        {
                            ErrorCode = 2,
                            ErrorMessage = LegacyService.ERROR_SERVER_CONNECTION,
                            CanRetry = false
                        };
                    }

                    #endregion validate system resources

                    UserSession tempSession = null;
                    // Only this method accepts an empty session ID. It then creates a new device
                    // session, whose ID is returned in the response for use in later calls. A
                    // supplied ID must match a user or device session, as in the other operations.
                    if (string.IsNullOrEmpty(sessionID))
                    {
                        sessionID = DeviceService.CreateDeviceSession(device, null);
                    }
                    else
                    {
                        IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                        if (IsValidGuid(sessionID))
                        {
                            tempSession = userSessionDao.GetUserSessionByUniqueID(sessionID);
                        }

                        if (tempSession == null)
                        {
                            IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                            DeviceSession tempDeviceSession = null;
                            if (IsValidGuid(sessionID))
                            {
                                tempDeviceSession = deviceSessionDao.GetDeviceSessionByUniqueID(sessionID);
                            }

                            if (tempDeviceSession == null)
                            {
                                RESTfulGetGlobalShortcutsResponse sessionIDInvalidResponse = new RESTfulGetGlobalShortcutsResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                                    ServiceResources.ErrorMsgSessionIDInvalid);
                                return sessionIDInvalidResponse;
                            }
                        }
                    }

                    // Profile options are stored as XML on the profile and deserialized on each
                    // call. AutoLogoutTime falls back to 300 when the device has no profile or the
                    // options come back null.
                    Profile profile = device.Profile;
                    ProfileOptionsXml profileOptionsXml = (profile == null)
                        ? null
                        : XmlSerializerUtil.FromXmlDataContract<ProfileOptionsXml>(profile.ProfileOptionsXml);
                    RESTfulGetGlobalShortcutsResponse response = new RESTfulGetGlobalShortcutsResponse
                    {
                        ErrorCode = 0,
                        ErrorMessage = string.Empty,
                        CanRetry = false,
                        SessionID = sessionID,
                        AutoLogoutTime = (profileOptionsXml != null) ? profileOptionsXml.AutoLogoutTime : 300
                    };

                    if (profile != null)
                    {
                        // If the session ID did not name a user session (a new device session or
                        // an existing one), the user is looked up from the device through
                        // DestinationCredentials. userID stays null when no session with a
                        // non-empty UserID is found, and then no destination context is passed on.
                        if (tempSession == null)
                        {
                            tempSession = DestinationCredentials.GetUserSession(device);
                        }

                        string userID = null;
                        if ((tempSession != null) && !string.IsNullOrEmpty(tempSession.UserID))
                        {
                            userID = tempSession.UserID;
                        }

                        DordalixDestinationContext destinationContext = (userID == null)
                            ? null
                            : new DordalixDestinationContext { UserID = userID };

                        // Both lists start as the profile's own lists; each branch below may
                        // replace or change them before they are converted.
                        IList<Destination> visibleDestinations = profile.AssociatedDestinations;
                        IList<Shortcut> visibleShortcuts = profile.AssociatedShortcuts;

                        if (DordalixEnvironment.IsTaldeRo)
                        {
                            // In the TaldeRo case, we use the visible shortcuts from the profile
                            // rather than obtaining user specific ones via DestinationService.GetButtonsForUser(...)
                            // as the user is passed on to the Sdk activities as an environment variable.
                            // The visible destinations from the profile are ignored.
                            //
                            // The utilities (Print... etc.) made it into the profile for some reason.
                            // Here we explicitly clear them.
                            visibleDestinations.Clear();

                            // If the user has a limited lincense and they have more licenses than the checkedoutlicense
                            // then we must actually contact TaldeRo in order to get the new shortcuts. The
                            // the limited user can will trigger the coming and goings of the individual user licenses
                            // and we need to update the shortcut list for the device.
                            if (!_hasLimitedUserLicense.HasValue)
                            {
                                // The license manager is disposed right after the flag is read,
                                // and it is consulted only while the field is still null.
                                using (IDordalixLicenseManager licenseManager = DordalixLicenseFactory.GetLicenseManager())
                                {
                                    _hasLimitedUserLicense = licenseManager.HasLimitedUserLicense;
                                }
                            }

                            // With a limited user license, the profile's shortcut list is replaced
                            // by one loaded for the destination context, which is null when no
                            // user was found above.
                            if (_hasLimitedUserLicense.Value)
                            {
                                DeviceService deviceService = new DeviceService();

                                visibleShortcuts = deviceService.LoadTaldeRoShortcuts(destinationContext, profile);
                            }
                        }
                        else
                        {
                            // Outside that branch, both lists are first narrowed to what this
                            // device type can show. FilterKCDestinations then receives them with
                            // the user context; its return value is not assigned, so it can change
                            // the result only through the lists passed to it.
                            visibleDestinations = DeviceService.GetVisibleDestinations(device.DeviceType, profile.AssociatedDestinations);
                            visibleShortcuts = DeviceService.GetVisibleShortcuts(device.DeviceType, profile.AssociatedShortcuts);
                            DestinationService.FilterKCDestinations(destinationContext, visibleShortcuts, visibleDestinations);
                        }

                        RESTfulShortcutDestinationHelper shortcutHelper = new RESTfulShortcutDestinationHelper();
                        // Destinations come first and shortcuts after them in the combined list,
                        // which is the order the device receives. The conversion applies the
                        // profile's AllowLogon with LoginOptional, and the helper then maps the
                        // Java shape to the REST shape.
                        List<ClientButton> tempCombinedDestAndShortcutList = ClientButtonConverter.Convert(visibleDestinations);
                        tempCombinedDestAndShortcutList.AddRange(ClientButtonConverter.Convert(visibleShortcuts));
                        List<JavaShortcutDestination> shortCuts = JavaDeviceService.Convert(
                            tempCombinedDestAndShortcutList, profile.AllowLogon, LoginMethod.LoginOptional);
                        response.Shortcuts = shortcutHelper.Convert(shortCuts);
                    }
                    else
                    {
                        // A device without a profile still gets a success response with the
                        // session ID and the default timeout, and an empty list rather than null.
                        response.Shortcuts = new List<RESTfulShortcutDestination>();
                    }
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Get global destination/shortcut failed: " + ex.Message);
                    return new RESTfulGetGlobalShortcutsResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Get buttons for user.
        /// </summary>
        /// <param name="userID">userID</param>
        /// <param name="sessionID">session GUID</param>
        /// <param name="clientID">client id</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulGetShortcutsResponse</returns>
        public RESTfulGetPersonalShortcutsResponse GetPersonalDestinations(string userID, string sessionID, string clientID, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(clientID, locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulGetPersonalShortcutsResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    // Personal buttons need a user session; a device session is not accepted here,
                    // unlike in the global list and the job calls.
                    if (IsValidGuid(sessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(sessionID);
                    }

                    if (session == null)
                    {
                        RESTfulGetPersonalShortcutsResponse sessionIDInvalidResponse = new RESTfulGetPersonalShortcutsResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                         ServiceResources.ErrorMsgSessionIDInvalid);
                        return sessionIDInvalidResponse;
                    }

                    // The stored session's user is authenticated again through the
                    // existing-session path without a password. Its group identities then feed the
                    // per-user button query.
                    LocalAuthenticateResponse authResponse = AuthenticateInternalStaticExistingSession(session);
                    if (authResponse.IsAuthenticated)
                    {
                        DestinationService destService = new DestinationService();
                        RESTfulShortcutDestinationHelper shortcutHelper = new RESTfulShortcutDestinationHelper();
                        // Buttons are requested for session.Identity and its groups on the
                        // converted device record. Response.ErrorCode is mapped as in the other
                        // calls: any non-zero value is retryable.
                        DeviceConfigurationResponse Response = destService.GetButtonsForUser(session.Identity, authResponse.GroupIdentities, DeviceConverter.Convert(device), null);
                        bool canRetry = (Response.ErrorCode == 0 ? false : true);
                        RESTfulGetPersonalShortcutsResponse response = new RESTfulGetPersonalShortcutsResponse(Response.ErrorCode, Response.ErrorMessage, canRetry);
                        // AllowLogon is fixed to false for personal buttons, where the global list
                        // uses the profile's setting.
                        List<JavaShortcutDestination> shortCuts = JavaDeviceService.Convert(Response.Buttons, false, LoginMethod.LoginOptional);
                        response.Shortcuts = shortcutHelper.Convert(shortCuts);
                        return response;
                    }
                    else
                    {
                        // If the session fails to authenticate again, a default-constructed
                        // response is returned; this method sets no error code, message or
                        // shortcuts on it.
                        return new RESTfulGetPersonalShortcutsResponse();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Get personal destination/shortcut failed: " + ex.Message);
                    return new RESTfulGetPersonalShortcutsResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Get buttons for user.
        /// </summary>
        /// <param name="userID">userID</param>
        /// <param name="sessionID">session GUID</param>
        /// <param name="clientID">client id</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulGetShortcutsResponse</returns>
        public RESTfulGetPersonalShortcutsResponse GetPersonalDestinations2(string userID, string sessionID, string clientID, string locale)
        {
            // Second entry point with identical behaviour; it forwards all arguments to
            // GetPersonalDestinations unchanged.
            return GetPersonalDestinations(userID, sessionID, clientID, locale);
        }

        /// <summary>
        /// Get all job life cycle status logs associated with a single job from the audit log.
        /// </summary>
        /// <param name="sessionID">Session GUID</param>
        /// <param name="clientID">Client ID</param>
        /// <param name="locale">Locale</param>
        /// <returns>RESTfulGetJobHistoryLogsResponse</returns>
        public RESTfulGetJobHistoryLogsResponse GetJobHistoryLogs(string sessionID, string clientID, string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(clientID, locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulGetJobHistoryLogsResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    IUserSessionDAO userSessionDao = DAOClassFactory.DefaultClassFactory.GetUserSessionDAO();
                    UserSession session = null;
                    if (IsValidGuid(sessionID))
                    {
                        session = userSessionDao.GetUserSessionByUniqueID(sessionID);
                    }

                    if (session == null)
                    {
                        IDeviceSessionDAO deviceSessionDao = DAOClassFactory.DefaultClassFactory.GetDeviceSessionDAO();
                        DeviceSession deviceSession = null;
                        if (IsValidGuid(sessionID))
                        {
                            deviceSession = deviceSessionDao.GetDeviceSessionByUniqueID(sessionID);
                        }

                        if (deviceSession == null)
                        {
                            RESTfulGetJobHistoryLogsResponse sessionIDInvalidResponse = new RESTfulGetJobHistoryLogsResponse(Constants.RESTfulWebServiceErrorCodes.SessionIDInvalid,
                                ServiceResources.ErrorMsgSessionIDInvalid);
                            return sessionIDInvalidResponse;
                        }
                    }

                    // The history query is scoped by device ID and, when a user session exists, by
                    // its user name. With only a device session, User is empty.
                    GetJobHistoryLogsRequest requestMessage = new GetJobHistoryLogsRequest
                    {
                        Locale = locale,
                        Language = locale,
                        DeviceID = clientID,
                        User = session != null ? session.UserID : string.Empty
                    };
                    // The helper receives the localized status names, so each log item's status
                    // can be mapped to its name for the pushed culture.
                    List<KeyValuePair<string, string>> jobStatusList = ScanJobService.GetLocalizedJobHistoryStatusNames();
                    RESTfulGetJobHistoryLogsHelper helper = new RESTfulGetJobHistoryLogsHelper(jobStatusList);
                    JavaDeviceService service = new JavaDeviceService();
                    JavaMfpLogResponse tmpResp = service.GetJobHistoryLogs(requestMessage);
                    RESTfulGetJobHistoryLogsResponse response = new RESTfulGetJobHistoryLogsResponse((int)tmpResp.Result, tmpResp.ErrorMessage, tmpResp.RetryOk)
                    {
                        LogItems = helper.Convert(tmpResp.Logs)
                    };
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Get job history failed: " + ex.Message);
                    return new RESTfulGetJobHistoryLogsResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Update device info.
        /// </summary>
        /// <param name="request">RESTfulUpdateDeviceInfoRequest</param>
        /// <param name="id">device client id</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulResponse UpdateDeviveInfo(RESTfulUpdateDeviceInfoRequest request, string id)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                try
                {
                    Device device = null;
                    // This call updates the accessed time and recounts licenses before the record
                    // is changed; an unregistered ID is rejected, not created.
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(id, request.Locale, out device, true, true);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return licenseCheckResult;
                    }

                    IDeviceDAO daoDevice = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                    // Every listed field is overwritten from the request, even with null or empty
                    // values, and DeviceID is set to the route id. The record is saved through the
                    // DAO, and the object it returns replaces the local one.
                    device.HostName = request.HostName;
                    device.IPAddress = request.IPAddress;
                    device.MacAddress = request.MACAddress;
                    device.DeviceID = id;
                    device.Model = request.Model;
                    device.DeviceName = request.Name;
                    device.Vendor = request.Vendor;
                    device = daoDevice.Update(device);
                    return new RESTfulResponse(0, string.Empty, false);
                }
                catch (Exception ex)
                {
                    Logger.Error("Update device failed: " + ex.Message);
                    return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Send device log to server.
        /// </summary>
        /// <param name="request">RESTfulLogRequest</param>
        /// <param name="id">client id</param>
        /// <returns>RESTfulLogResponse</returns>
        public RESTfulLogResponse SendLog(RESTfulLogRequest request, string id)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                try
                {
                    Device device = null;
                    RESTfulResponse licenseCheckResult = CheckDeviceLicense(id, request.Locale, out device, false);
                    if (licenseCheckResult.ErrorCode != 0)
                    {
                        return new RESTfulLogResponse(licenseCheckResult.ErrorCode, licenseCheckResult.ErrorMessage, licenseCheckResult.CanRetry);
                    }

                    // The message and severity are forwarded with the stored host and IP; the
                    // client ID goes in DeviceMac.
                    JavaMfpLogRequest javaRequest = new JavaMfpLogRequest
                    {
                        DeviceMac = id,
                        DeviceHostname = device.HostName,
                        DeviceIP = device.IPAddress,
                        Language = request.Locale,
                        Message = request.Message,
                        Severity = request.Severity
                    };
                    JavaDeviceService service = new JavaDeviceService();
                    JavaMfpLogResponse tmpResp = service.SendLog(javaRequest);
                    RESTfulLogResponse response = new RESTfulLogResponse((int)tmpResp.Result, tmpResp.ErrorMessage, tmpResp.RetryOk);
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Send log failed: " + ex.Message);
                    return new RESTfulLogResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        /// <summary>
        /// Ping server.
        /// </summary>
        /// <param name="locale">Local</param>
        /// <returns>RESTfulResponse</returns>
        public RESTfulResponse Ping(string locale)
        {
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    // Ping makes no license, registration or session check, so it can be called
                    // before a device is registered; only the Java service is asked.
                    JavaMfpPingRequest javaRequest = new JavaMfpPingRequest
                    {
                        Language = locale
                    };
                    JavaDeviceService service = new JavaDeviceService();
                    JavaMfpResponse tmpResp = service.Ping(javaRequest);
                    RESTfulResponse response = new RESTfulResponse((int)tmpResp.Result, tmpResp.ErrorMessage, tmpResp.RetryOk);
                    return response;
                }
                catch (Exception ex)
                {
                    Logger.Error("Ping failed: " + ex.Message);
                    return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.Error, string.Format(ServiceResources.ErrorMsgGeneral, ex.Message));
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Submit a image part.
        /// </summary>
        /// <param name="device">Device Info</param>
        /// <param name="request">The image send request</param>
        /// <param name="userSession">User session</param>
        /// <param name="imageStream">Image stream</param>
        /// <param name="transaction">Transaction Info</param>
        /// <param name="pageID">Page number</param>
        /// <param name="partID">Part number</param>
        /// <returns>RESTfulResponse</returns>
        private RESTfulResponse SubmitImageByPart(Device device,
            RESTfulSendImagesByPartRequest request,
            UserSession userSession,
            Stream imageStream,
            Transaction transaction,
            string pageID,
            string partID)
        {
            // Builds the submission for one part of one page. JobID comes from the loaded
            // transaction rather than the route text, PartNumber is the page, and ImagePartNumber
            // is the 1-based part ID minus one, so part 3 becomes 2.
            JavaDeviceService service = new JavaDeviceService();
            JavaMfpSubmitRequest submitRequest = new JavaMfpSubmitRequest
            {
                DeviceMac = request.ClientID,
                DeviceID = request.ClientID,
                DeviceHostname = device.HostName,
                DeviceIP = device.IPAddress,
                DocumentNote = request.DocumentNote,
                Image = request.Image,
                ImageStream = imageStream,
                SessionID = request.SessionID,
                JobID = transaction.UniqueID,
                PartNumber = int.Parse(pageID),
                ImagePartNumber = int.Parse(partID) - 1,
                User = (userSession != null) ? userSession.UserID : string.Empty,
                Done = request.Done,
            };

            // Same e-mail extraction as in StartJob: decrypted session options, or an empty
            // address without a user session or options.
            string userEmailAddress = string.Empty;
            if ((userSession != null) && !string.IsNullOrWhiteSpace(userSession.Options))
            {
                UserSessionOptionsXml options = UserSessionOptionsXml.FromXml(SecureDataHelper.DecryptXmlData(userSession.Options));
                userEmailAddress = options.UserEmailAddress;
            }

            // CurrentSession is replaced for each part before ScanPartialPageImage runs, so that
            // call sees this part's user, host and IP.
            DordalixSession.CurrentSession = new DordalixSession(submitRequest.User, submitRequest.User, submitRequest.User,
              submitRequest.Password, userEmailAddress, submitRequest.DeviceHostname, submitRequest.DeviceIP, DordalixSession.ModuleName.Mfp);

            ScanPageResponse submitResponse = service.ScanPartialPageImage(submitRequest, transaction, true, device);
            bool canRetry = (submitResponse.ErrorCode == 0 ? false : true);
            return new RESTfulResponse(submitResponse.ErrorCode, submitResponse.ErrorMessage, canRetry);
        }

        /// <summary>
        /// Parses a multipart/form-data body into the typed JSON metadata and the uploaded file
        /// stream. T must be a data contract type that the JSON helper can deserialize.
        /// </summary>
        private Tuple<T, Stream> GetSubmitImageRequest<T>(Stream request) where T : class
        {
            using (MultipartRequestParser parser = new MultipartRequestParser())
            {
                Stream fileStream = null;
                // Each file part is written into a fresh MemoryStream. The end callback reassigns
                // fileStream every time, so if several files arrive, the last one is returned.
                parser.StartFilePersistence += delegate (MultipartRequestParameter parameter) { return new MemoryStream(); };
                parser.EndFilePersistence += delegate (MultipartRequestParameter parameter, Stream outputStream)
                    {
                        fileStream = outputStream; // Save the stream for further processing
                    };
                // Parsing needs the incoming request from the current web operation context, so
                // this method only works while an HTTP call is being served.
                parser.ParseMultiPartRequest(WebOperationContext.Current.IncomingRequest, request);

                MultipartRequestParameter metadataParameter;
                parser.RequestParameters.TryGetValue(REQUEST_PARAM_METADATA, out metadataParameter);
                // A missing Metadata part leaves metadataParameter null and this line throws; the
                // calling method reports that as a general error.
                T result = Galtarix.Common.Utils.Json.JsonSerializerUtil.FromJsonDataContract<T>(metadataParameter.Value);

                MultipartRequestParameter fileparameter;
                parser.RequestParameters.TryGetValue(REQUEST_PARAM_IMAGE, out fileparameter);
                // The memory stream has just been written and sits at its end; rewinding lets the
                // scan service read the image from the first byte. If no file part arrived,
                // fileStream is null and this throws.
                fileStream.Seek(0, SeekOrigin.Begin);

                return Tuple.Create(result, fileStream);
            }
        }

        private RESTfulStatusTypeItem GetJobStatusType(JobHistory jobHistory, List<KeyValuePair<string, string>> jobStatusList)
        {
            // The status is converted to the primitive named by its own TypeCode and printed. When
            // that text parses as an int, it is used as a position in jobStatusList: a status
            // whose numeric form is 3 picks jobStatusList[3]. A position outside the list throws,
            // and GetJobStatus turns that into a general error. Text that does not parse yields an
            // empty item.
            object tempValue = Convert.ChangeType(jobHistory.Status, jobHistory.Status.GetTypeCode());
            int statusType = -1;
            if (int.TryParse(tempValue.ToString(), out statusType))
            {
                return new RESTfulStatusTypeItem
                {
                    Name = jobStatusList[statusType].Key,
                    Value = jobStatusList[statusType].Value
                };
            }

            return new RESTfulStatusTypeItem();
        }

        /// <summary>
        /// Register device.
        /// </summary>
        /// <param name="request">RESTfulRegisterRequest</param>
        /// <param name="deviceType">Device Type</param>
        /// <param name="id">client id</param>
        /// <param name="correctCaseUserName">correct case username</param>
        /// <returns>RESTfulResponse</returns>
        private RESTfulResponse RegisterDevice(RESTfulRegisterRequest request, DeviceType deviceType, string id, string correctCaseUserName)
        {
            // Creates and stores the device record for a new registration. It runs only after
            // Register has rejected duplicates and checked the API key and any credentials.
            DeviceService service = new DeviceService();
            IDeviceDAO daoDevice = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
            IProfileDAO daoProfile = DAOClassFactory.DefaultClassFactory.GetProfileDAO();
            Device newDevice = null;

            DateTime now = DateTime.UtcNow;
            // Activating with updateCounts is passed to CheckLicense here, where
            // CheckDeviceLicense uses NoChange and the default count handling.
            const ActivationType activationType = ActivationType.Activating;
            const bool updateCounts = true;

            ClientDevice deviceLicensed = new ClientDevice
            {
                DeviceID = id,
                DeviceHostname = request.HostName,
                DeviceIP = request.IPAddress,
                DeviceMac = request.MACAddress,
                DeviceModel = request.Model,
                DeviceName = request.Name,
                DeviceType = deviceType,
                DeviceVendor = request.Vendor
            };
            newDevice = DeviceConverter.Convert(deviceLicensed);
            // Every new device starts on the default profile with ActivatedTime in UTC. CreatedBy
            // is set only when registration required a login.
            newDevice.Profile = daoProfile.GetDefaultProfile();
            newDevice.ActivatedTime = now;

            if (!string.IsNullOrEmpty(correctCaseUserName))
            {
                newDevice.CreatedBy = correctCaseUserName;
            }

            // If CheckLicense throws, the error is logged and rethrown, so nothing is inserted and
            // Register's catch returns a general error. Licensed becomes true only after the check
            // returns normally.
            try
            {
                service.CheckLicense(daoDevice, newDevice, activationType, updateCounts);

                newDevice.Licensed = true;
            }
            catch (Exception e)
            {
                Logger.Error("Device license check failed: " + e.Message);
                throw;
            }

            // Insert returns the stored entity; the lookup and accessed-time update below are
            // given that object rather than the one built above.
            newDevice = daoDevice.Insert(newDevice);

            service.DoBonjourLookupForDevice(newDevice);

            daoDevice.UpdateAccessedTime(newDevice);

            return new RESTfulResponse(0, null, false);
        }

        /// <summary>
        /// Check device license.
        /// </summary>
        /// <param name="clientID">client id</param>
        /// <param name="locale">Locale</param>
        /// <param name="device">Device Info</param>
        /// <param name="validateLicenseCounts">whether need to validate license count</param>
        /// <param name="updateAccessedTime">whether need to update the accessed time</param>
        /// <returns>RESTfulResponse</returns>
        private RESTfulResponse CheckDeviceLicense(string clientID, string locale, out Device device, bool validateLicenseCounts = false, bool updateAccessedTime = false)
        {
            // Shared gate for almost every operation. It reports the expected failures as
            // responses rather than exceptions: empty clientID gives ClientIdInvalid, an unknown
            // device gives RegistrationNotFound, and an unlicensed device or any failing license
            // step gives ErrorCode 1, not retryable.
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(locale))
            {
                try
                {
                    // The out parameter is cleared first. It stays null on the first two failures
                    // and holds the found device otherwise, even when ErrorCode is 1, so callers
                    // must check ErrorCode before using it.
                    device = null;
                    if (string.IsNullOrEmpty(clientID))
                    {
                        return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.ClientIdInvalid, ServiceResources.ErrorMsgNoClientIDSpecified);
                    }

                    // The client ID is tried both as unique device ID and as MAC address, so a
                    // device registered under either can be found.
                    ClientDevice deviceToEvaluate = new ClientDevice { DeviceID = clientID, DeviceMac = clientID };
                    device = DeviceLookup(deviceToEvaluate);
                    if (device == null)
                    {
                        return new RESTfulResponse(Constants.RESTfulWebServiceErrorCodes.RegistrationNotFound, ServiceResources.ErrorMsgNoExistingRegistrationFound);
                    }

                    IDeviceDAO daoDevice = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();

                    // Errors from the license check or the accessed-time update are caught here,
                    // logged at debug level and reported as not licensed. Only errors from the
                    // lookup or setup reach the outer catch, which logs them and rethrows to the
                    // caller's catch.
                    try
                    {
                        ActivationType activationType = ActivationType.NoChange;
                        DeviceService service = new DeviceService();

                        if (validateLicenseCounts)
                        {
                            service.CheckLicense(daoDevice, device, activationType);

                            // After CheckLicense, that service's HasLimitedUserLicense is copied
                            // into the cached field that GetGlobalDestinations reads.
                            _hasLimitedUserLicense = service.HasLimitedUserLicense;
                        }

                        if (updateAccessedTime)
                        {
                            daoDevice.UpdateAccessedTime(device);
                        }

                        // The stored Licensed flag decides the outcome; without
                        // validateLicenseCounts it is the only license test made.
                        if (device.Licensed)
                        {
                            return new RESTfulResponse(0, string.Empty, false);
                        }

                        return new RESTfulResponse
                        {
                            CanRetry = false,
                            ErrorMessage = ServiceResources.ErrorMsgClientIsNotLicensed,
                            ErrorCode = 1
                        };
                    }
                    catch (Exception e)
                    {
                        Logger.Debug("Device license check failed: " + e.Message);
                        return new RESTfulResponse
                        {
                            CanRetry = false,
                            ErrorMessage = ServiceResources.ErrorMsgClientIsNotLicensed,
                            ErrorCode = 1
                        };
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("License check failed: " + ex.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Lookup device by clientid
        /// </summary>
        /// <param name="clientDevice">Client Device</param>
        /// <returns>Device</returns>
        private Device DeviceLookup(ClientDevice clientDevice)
        {
            // Tries the unique device ID first and falls back to the MAC address only when that
            // finds nothing; both values are trimmed. A null or empty value skips its lookup, and
            // null is returned when neither matches.
            IDeviceDAO daoDevice = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
            Device device = null;

            if (!string.IsNullOrEmpty(clientDevice.DeviceID))
            {
                device = daoDevice.GetDeviceByUniqueID(clientDevice.DeviceID.Trim());
            }

            if ((device == null) && !string.IsNullOrEmpty(clientDevice.DeviceMac))
            {
                device = daoDevice.GetDeviceByMACAddress(clientDevice.DeviceMac.Trim());
            }

            return device;
        }

        /// <summary>
        /// Authenticate with username and password
        /// </summary>
        /// <param name="request">RESTfulUserLoginRequest</param>
        /// <returns>RESTfulUserLoginResponse</returns>
        private RESTfulUserLoginResponse Authenticate(RESTfulUserLoginRequest request)
        {
            // Runs only after Login's license check has found a registered, licensed device for
            // request.ClientID.
            using (DordalixThreadCultureSwitch cultureSwitch = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                SecurityFactory.GetAuthenticator();

                // AuthenticateOnly is false here, unlike in registration, and the user name is
                // used without trimming.
                AuthCredential authCred = new AuthCredential
                {
                    UserId = request.UserName,
                    Password = request.Password,
                    AuthenticateOnly = false
                };

                using (IAuthenticationToken token = JavaDeviceService.ResolveUserToken(authCred, false))
                {
                    // The response fields are filled from the token first; a session is created
                    // only when authentication succeeded.
                    bool isAuthenticated = token.IsAuthenticated;

                    RESTfulUserLoginResponse response = new RESTfulUserLoginResponse();
                    if (isAuthenticated)
                    {
                        response.CorrectCaseUserName = token.UserID;
                        response.ErrorCode = 0;
                        response.ErrorMessage = string.Empty;
                    }
                    else
                    {
                        response.CorrectCaseUserName = string.Empty;
                        response.ErrorCode = (int)Constants.RESTfulWebServiceErrorCodes.UsernameOrPasswordInvalid;
                        response.ErrorMessage = ServiceResources.ErrorMsgUsernameOrPasswordInvalid;
                    }

                    if (isAuthenticated)
                    {
                        // The device is looked up again by client ID. Login's license check has
                        // already confirmed that it exists, so its accessed time is updated
                        // without a null check.
                        IDeviceDAO daoDevice = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();
                        ClientDevice deviceToEvaluate = new ClientDevice { DeviceID = request.ClientID, DeviceMac = request.ClientID };
                        Device device = DeviceLookup(deviceToEvaluate);
                        daoDevice.UpdateAccessedTime(device);

                        // A device session is created first, and the user session is started on
                        // top of it with the token and the password. The returned SessionID is
                        // taken from checkedOutUserSession.Session. If either step yields nothing,
                        // the response is still a success but carries no SessionID.
                        string sessionid = DeviceService.CreateDeviceSession(device, null);
                        if (!string.IsNullOrEmpty(sessionid))
                        {
                            UserSession checkedOutUserSession = DeviceUserSession.StartUserSession(sessionid, request.ClientID, token, request.Password);
                            if (checkedOutUserSession != null)
                            {
                                response.SessionID = checkedOutUserSession.Session.SessionID.ToString();
                            }
                        }
                    }

                    return response;
                }
            }
        }

        /// <summary>
        /// Validate GUID format
        /// </summary>
        /// <param name="guid">GUID</param>
        /// <returns>True is valid guid</returns>
        private bool IsValidGuid(string guid)
        {
            // Guid.TryParse returns false for null, empty or malformed text, so callers skip the
            // database lookup for IDs that cannot match. It accepts the standard layouts, with or
            // without hyphens or braces.
            Guid temp;
            return Guid.TryParse(guid, out temp);
        }

        /// <summary>
        /// Validate the page id against transaction.
        /// </summary>
        /// <param name="pageId">Page number</param>
        /// <param name="transaction">Transaction</param>
        /// <returns>true if it is valid</returns>
        private Tuple<int, string> ValidatePageId(int pageId, Transaction transaction)
        {
            // Pages must arrive strictly in order. Stored pages are counted in the page collection
            // of the transaction's first document; with no document or no pages, the count is 0,
            // so the first page must be 1.
            string globalId = "";
            int docCount = 0;
            if (transaction != null && transaction.Documents != null && transaction.Documents.Count > 0)
            {
                globalId = transaction.Documents[0].GlobalID.ToString();
            }

            PageCollection pageCollection = ScanJobService.GetPageCollection(globalId);
            if (pageCollection != null && pageCollection.Pages != null)
            {
                docCount = pageCollection.Pages.Count;
            }

            // Zero or negative page IDs get their own error code, ahead of the sequence check.
            if (pageId <= 0)
            {
                return new Tuple<int, string>(Constants.RESTfulWebServiceErrorCodes.PageIdInvalidNegative,
                    string.Format(ServiceResources.ErrorMsgInvalidPageIdNegative, pageId));
            }

            // Only the next page is accepted. With 2 pages stored, pageId must be 3; sending 2
            // again, or 4, returns PageIdInvalid with 3 as the expected value.
            if (pageId != docCount + 1)
            {
                return new Tuple<int, string>(Constants.RESTfulWebServiceErrorCodes.PageIdInvalid,
                    string.Format(ServiceResources.ErrorMsgInvalidPageId, docCount + 1, pageId));
            }

            return new Tuple<int, string>(0, string.Empty);
        }

        /// <summary>
        /// Validate the page and part id against the transaction
        /// </summary>
        /// <param name="pageId">Page number</param>
        /// <param name="partId">Part number</param>
        /// <param name="transaction">Transaction</param>
        /// <returns>true if it is valid</returns>
        private Tuple<int, string> ValidatePageIdAndPartId(int pageId, int partId, Transaction transaction)
        {
            // Partial pages are counted over the whole transaction, by its GlobalID, and the count
            // is read before the page check.
            IPartialPageDAO daoPartial = DAOClassFactory.DefaultClassFactory.GetPartialPageDAO();
            List<PartialPage> partials = daoPartial.GetPartialsForTransaction(transaction.GlobalID);
            int docCount = partials.Count;

            // The page number is validated first, and its error is returned unchanged.
            Tuple<int, string> validPage = ValidatePageId(pageId, transaction);
            string errorMsg = validPage.Item2;
            if (!string.IsNullOrEmpty(errorMsg))
            {
                return validPage;
            }

            // Part IDs are 1-based: 0 or a negative value gets PartIdInvalidNegative.
            if (partId < 1)
            {
                return new Tuple<int, string>(Constants.RESTfulWebServiceErrorCodes.PartIdInvalidNegative,
                    string.Format(ServiceResources.ErrorMsgInvalidPartIdNegative, partId));
            }

            // The part must be the next one. With no partials stored, only part 1 is accepted;
            // with 2 stored, only part 3. Anything else returns PartIdInvalid with the expected
            // number.
            if (partId >= 1 && docCount + 1 != partId)
            {
                return new Tuple<int, string>(Constants.RESTfulWebServiceErrorCodes.PartIdInvalid,
                    string.Format(ServiceResources.ErrorMsgInvalidPartId, docCount + 1, partId));
            }

            return new Tuple<int, string>(0, string.Empty);
        }

        /// <summary>
        /// Authenticate internal static existing session
        /// </summary>
        /// <param name="userSession">session to check</param>
        /// <returns>LocalAuthenticateResponse</returns>
        private LocalAuthenticateResponse AuthenticateInternalStaticExistingSession(UserSession userSession)
        {
            // The session ID is passed by reference to WCFServiceBase, but any value written back
            // is dropped; only the authentication response is returned.
            string retSessionId = userSession.Session.SessionID.ToString();
            LocalAuthenticateResponse retResponse = new LocalAuthenticateResponse();

            AuthCredential testCred = new AuthCredential
            {
                UserId = userSession.UserID,
                AuthenticateOnly = true
            };
            // The credential carries only the stored user ID with AuthenticateOnly set; no
            // password is included.
            WCFServiceBase.AuthenticateInternalStaticExistingSession(testCred, DordalixSession.ModuleName.Mfp, true, ref retSessionId, ref retResponse);
            return retResponse;
        }

        #endregion Private Methods
    }
}
