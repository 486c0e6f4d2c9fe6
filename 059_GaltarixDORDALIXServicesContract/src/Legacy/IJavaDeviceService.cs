/*
 * Declares the POST-only REST contract for the device client, with one route per operation. Each
 * operation has a typed request and response, except SubmitImagesStream, which takes the raw body.
 * The ServiceContract sets no namespace, so the WCF default namespace applies to its messages.
 * Twelve operations carry the session attribute with DeviceSessionHandling set: those that read
 * the profile, index fields, scan settings, logs, lookups and icons, and those that start, submit
 * or validate jobs. The other twelve do not, including license check, ping, status, user listing
 * and validation, tracking, authentication, logout, log sending, advanced settings and
 * post-action.
 */
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Legacy;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Request;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Response;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.WCF;
using System.IO;
using System.IO.Compression;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Galtarix.DORDALIX.Services.Contracts.Legacy
{
    [ServiceContract]
    public interface IJavaDeviceService
    {
        /// <summary>
        /// Returns the shared JavaMfpResponse type, which Ping, DocTracking, the three submit
        /// calls, Logout and ScanActivityPostAction also return.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/licensecheck/")]
        [OperationContract]
        JavaMfpResponse CheckLicense(JavaMfpLicenseCheckRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/ping/")]
        [OperationContract]
        JavaMfpResponse Ping(JavaMfpPingRequest request);

        /// <summary>
        /// Unlike StartScanJob, this status query carries no session attribute, so it is dispatched
        /// without device session handling.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/scanjobstatus/")]
        [OperationContract]
        JavaMfpGetJobStatusResponse GetScanJobStatus(JavaMfpGetJobStatusRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/getprofile/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpGetProfileResponse GetDeviceProfile(JavaMfpGetProfileRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/getallusers/")]
        [OperationContract]
        JavaMfpGetAllUsersResponse GetAllUsers(JavaMfpGetAllUsersRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/getindexfields/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpGetIndexFieldsResponse GetIndexFields(JavaMfpGetIndexFieldsRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/getscansettings/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpGetScanSettingsResponse GetScanSettings(JavaMfpGetScanSettingsRequest request);

        /// <summary>
        /// The route is /validateuser/ and the request holds a user name. It returns its own
        /// response type rather than the authentication response.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/validateuser/")]
        [OperationContract]
        JavaMfpValidateUserNameResponse ValidateUserID(JavaMfpValidateUserNameRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/doctracking/")]
        [OperationContract]
        JavaMfpResponse DocTracking(JavaMfpDocTrackingRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/startscanjob/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpStartScanJobResponse StartScanJob(JavaMfpStartScanJobRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/submitinbox/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpResponse SubmitInbox(JavaMfpSendToInboxRequest request);

        /// <summary>
        /// Takes the images inside a deserialized request object, whereas SubmitImagesStream below
        /// receives the body as a Stream.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/submitimages/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpResponse SubmitImages(JavaMfpSendImagesRequest request);

        /// <summary>
        /// The whole request body arrives unparsed, so the implementation must read and interpret
        /// the stream itself, yet it still runs under device session handling.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/submitimagesstream/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpResponse SubmitImagesStream(Stream request);

        /// <summary>
        /// Both authentication routes return JavaMfpUserAuthResponse. AuthenticateSSO differs only
        /// in taking a JavaMfpUserAuthSSORequest.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/authenticate/")]
        [OperationContract]
        JavaMfpUserAuthResponse Authenticate(JavaMfpUserAuthRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/authenticateSSO/")]
        [OperationContract]
        JavaMfpUserAuthResponse AuthenticateSSO(JavaMfpUserAuthSSORequest request);

        /// <summary>
        /// Takes the plain JavaMfpRequest type and carries no session attribute.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/logout/")]
        [OperationContract]
        JavaMfpResponse Logout(JavaMfpRequest request);

        /// <summary>
        /// The route is /submissionLogs/, while the method and request type are named for job
        /// history, so clients must call the route name.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/submissionLogs/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpLogResponse GetJobHistoryLogs(GetJobHistoryLogsRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/dynamicFieldsAndValidate/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpGetDynamicFieldsAndValidateResponse GetDynamicFieldsAndValidate(JavaMfpGetDynamicFieldsAndValidateRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/validateForm/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpValidateFormResponse ValidateForm(JavaMfpValidateFormRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/lookup/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpLookupResponse Lookup(JavaMfpLookupRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/customicon/")]
        [OperationContract]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        JavaMfpCustomIconResponse GetCustomizationIcon(JavaMfpCustomIconRequest request);

        /// <summary>
        /// Returns JavaMfpLogResponse, the same type GetJobHistoryLogs returns, but it carries no
        /// session attribute.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/sendlog/")]
        [OperationContract]
        JavaMfpLogResponse SendLog(JavaMfpLogRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/advancedsettings/")]
        [OperationContract]
        JavaMfpGetAdvancedSettingsResponse GetAdvancedSettings(JavaMfpGetAdvancedSettingsRequest request);

        [WebInvoke(Method = "POST", UriTemplate = "/ScanActivityPostAction/")]
        [OperationContract]
        JavaMfpResponse ScanActivityPostAction(JavaMfpScanActivityPostActionRequest request);
    }
}
