/*
 * Declares a WCF REST contract that maps HTTP verbs and URI templates to session login and logout,
 * form lookup and validation, scan transactions that upload page images, client registration and
 * logs, and a ping. Each placeholder in a UriTemplate is filled from the parameter of the same
 * name, and the one parameter not named in the template is read from the request body. Page
 * uploads, EndJob and GetJobStatus address a transaction by the transactionID path segment, while
 * StartJob has no ID in its route. DORDALIXSessionOperation with DeviceSessionHandling is absent
 * from Login, Logout, the four image uploads, GetJobStatus, Register, Unregister,
 * UpdateDeviveInfo, SendLog and Ping.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.DORDALIX.DataModel.WCF._api.Request;
using Galtarix.DORDALIX.DataModel.WCF._api.Response;
using System.IO;
using Galtarix.DORDALIX.WCF;

namespace Galtarix.DORDALIX.Services.Contracts._api
{
    #region RESTful Service Contract
    /// <summary>
    /// Routes that share a path are told apart only by the HTTP verb taken from
    /// Constants.WebInvokeMethod. For example, /client/{id} is served by Register on PUT,
    /// Unregister on DELETE, GetGlobalDestinations on GET and UpdateDeviveInfo on POST.
    /// </summary>
    [ServiceContract]
    public interface IRESTfulService
    {
        ////////////////////////////////////////////////////////////////////////////
        /////                          API v1.00.00                            /////
        ////////////////////////////////////////////////////////////////////////////
        #region API v1.00.00

        #region Session 

        // 登录
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.POST,
            UriTemplate = "/sessions")]
        RESTfulUserLoginResponse Login(RESTfulUserLoginRequest request);

        // 登出
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.DELETE,
            UriTemplate = "/sessions/{id}" + "?locale={locale}")]
        RESTfulResponse Logout(string id, string locale);
        #endregion

        #region Destination

        /// <summary>
        /// The form GET routes take the form id from the path and sessionID, clientID and locale
        /// from the query string. A query value left out of the request binds its string parameter
        /// as null, so implementations can receive null for any of the three.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.GET,
            UriTemplate = "/form/{id}" + "?sessionID={sessionID}&clientID={clientID}&locale={locale}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulGetShortcutResponse GetShortcut(string id, string sessionID, string clientID, string locale);

        //返回form配置信息
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.GET,
            UriTemplate = "/form/{id}/fields" + "?sessionID={sessionID}&clientID={clientID}&locale={locale}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulGetIndexFieldsResponse GetIndexFields(string id, string sessionID, string clientID, string locale);

        // 单项值验证
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.PUT,
            UriTemplate = "/form/{id}/fields" + "?currentField={fieldName}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulValidateFieldResponse ValidateIndexField(RESTfulValidateFieldRequest request, string id, string fieldName);

        //表单验证
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.PUT,
            UriTemplate = "/form/{id}/fields")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulValidateFormResponse ValidateForm(RESTfulValidateFormRequest request, string id);

        //根据ID查询结果
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.PUT,
            UriTemplate = "/form/{id}/fields/{fieldName}" + "?searchString={searchstring}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulLookupResponse Lookup(RESTfulLookupRequest request, string id, string fieldName, string searchstring);
        /// <summary>
        /// Lookup2 uses the same request and response types as Lookup, but at the singular
        /// /form/{id}/field path with fieldName in the query string. Template variables bind to
        /// parameters case-insensitively, so /form/7/field?fieldName=Name&amp;searchString=ab binds
        /// id "7", fieldName "Name" and searchstring "ab".
        /// </summary>
        [OperationContract]
        [WebInvoke(
           Method = Constants.WebInvokeMethod.PUT,
           UriTemplate = "/form/{id}/field" + "?fieldName={fieldName}&searchString={searchstring}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulLookupResponse Lookup2(RESTfulLookupRequest request, string id, string fieldName, string searchstring);

        /// <summary>
        /// Follows the same id-in-path, session-in-query pattern as GetShortcut, so the same null
        /// rules apply to the query values.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.GET,
            UriTemplate = "/form/{id}/scansettings" + "?sessionID={sessionID}&clientID={clientID}&locale={locale}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulGetScanSettingsResponse GetScanSettings(string id, string sessionID, string clientID, string locale);

        /// <summary>
        /// The icon comes back inside a RESTfulCustomIconResponse object rather than as a raw
        /// Stream.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.GET,
            UriTemplate = "/form/{id}/icon" + "?sessionID={sessionID}&clientID={clientID}&locale={locale}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulCustomIconResponse GetCustomizationIcon(string id, string sessionID, string clientID, string locale);

        // 获取表单信息
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.GET,
            UriTemplate = "/form/{id}/version" + "?sessionID={sessionID}&clientID={clientID}&locale={locale}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulGetShortcutVersionResponse GetShortcutVersion(string id, string sessionID, string clientID, string locale);
        #endregion

        #region Transaction 

        /// <summary>
        /// Every StartJob input comes from the request body. It is the only transaction route
        /// without a {transactionID} segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.PUT,
            UriTemplate = "/transaction")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulStartJobResponse StartJob(RESTfulStartJobRequest request);

        /// <summary>
        /// The body is deserialized into RESTfulSendImagesRequest, and pageID names the page within
        /// the transaction given by transactionID.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.PUT,
            UriTemplate = "/transaction/{transactionID}/page/{pageID}")]
        RESTfulResponse SendImages(RESTfulSendImagesRequest request, string transactionID, string pageID);

        /// <summary>
        /// Adding partID lets one page be spread over several requests, each addressed by its own
        /// part segment under the same transaction and page.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.PUT,
            UriTemplate = "/transaction/{transactionID}/page/{pageID}/part/{partID}")]
        RESTfulResponse SendImagesByPart(RESTfulSendImagesByPartRequest request, string transactionID, string pageID, string partID);

        /// <summary>
        /// Because the body parameter is a Stream, WCF passes the raw request body instead of
        /// deserializing a request type. The stream can be read only once. The pagestream segment
        /// keeps this route apart from the object-based /page/ route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.PUT,
            UriTemplate = "/transaction/{transactionID}/pagestream/{pageID}")]
        RESTfulResponse SendImageStream(Stream request, string transactionID, string pageID);

        /// <summary>
        /// Raw-stream counterpart of SendImagesByPart, with the part addressed by partID under the
        /// same pagestream path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.PUT,
              UriTemplate = "/transaction/{transactionID}/pagestream/{pageID}/part/{partID}")]
        RESTfulResponse SendPatialImageStream(Stream request, string transactionID, string pageID, string partID);

        /// <summary>
        /// EndJob posts to the same /transaction/{transactionID} path that GetJobStatus reads with
        /// GET, so the verb alone picks the operation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.POST,
             UriTemplate = "/transaction/{transactionID}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulResponse EndJob(RESTfulEndJobRequest request, string transactionID);

        /// <summary>
        /// GetJobStatus takes only clientID and locale beside the path ID, with no sessionID and no
        /// session attribute.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.GET,
           UriTemplate = "/transaction/{transactionID}" + "?clientID={clientID}&locale={locale}")]
        RESTfulGetJobStatusResponse GetJobStatus(string transactionID, string clientID, string locale);
        #endregion

        #region Client

        // 客户机注册
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.PUT,
            UriTemplate = "/client/{id}")]
        RESTfulResponse Register(RESTfulRegisterRequest request, string id);

        // 客户机反注册
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.DELETE,
            UriTemplate = "/client/{id}" + "?locale={locale}")]
        RESTfulResponse Unregister(string id, string locale);

        /// <summary>
        /// A GET to /client/transactions does not reach this operation with id "transactions". WCF
        /// prefers the literal segment, so that request goes to GetJobHistoryLogs.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.GET,
            UriTemplate = "/client/{id}" + "?sessionID={sessionID}&locale={locale}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulGetGlobalShortcutsResponse GetGlobalDestinations(string id, string sessionID, string locale);
     
        /// <summary>
        /// userID is passed as a query value here, so an omitted userID arrives as null.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.GET,
             UriTemplate = "/user/forms" + "?userID={userID}&sessionID={sessionID}&clientID={clientID}&locale={locale}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulGetPersonalShortcutsResponse GetPersonalDestinations2(string userID, string sessionID, string clientID, string locale);

        /// <summary>
        /// Same response type as GetPersonalDestinations2, with userID taken from the path segment
        /// instead of the query string.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.GET,
             UriTemplate = "/users/{userID}/forms" + "?sessionID={sessionID}&clientID={clientID}&locale={locale}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulGetPersonalShortcutsResponse GetPersonalDestinations(string userID, string sessionID, string clientID, string locale);

        /// <summary>
        /// The route has no path ID; the client is identified only through the clientID query
        /// value.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.GET,
            UriTemplate = "/client/transactions" + "?sessionID={sessionID}&clientID={clientID}&locale={locale}")]
        [DORDALIXSessionOperation(DeviceSessionHandling = true)]
        RESTfulGetJobHistoryLogsResponse GetJobHistoryLogs(string sessionID, string clientID, string locale);

        /// <summary>
        /// POST on /client/{id} reads the body as RESTfulUpdateDeviceInfoRequest, while PUT on the
        /// same path registers the client.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.POST,
            UriTemplate = "/client/{id}")]
        RESTfulResponse UpdateDeviveInfo(RESTfulUpdateDeviceInfoRequest request, string id);

        // 发送Log
        [OperationContract]
        [WebInvoke(
            Method = Constants.WebInvokeMethod.POST,
            UriTemplate = "/client/{id}/log")]
        RESTfulLogResponse SendLog(RESTfulLogRequest request, string id);
        #endregion

        /// <summary>
        /// Ping takes only locale and carries no session attribute, so it can be called before
        /// Login.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = Constants.WebInvokeMethod.GET,
            UriTemplate = "/system" + "?locale={locale}")]
        RESTfulResponse Ping(string locale);
        #endregion
    }
    #endregion
}
