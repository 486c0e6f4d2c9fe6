/*
 * Declares the admin REST contract for settings. It reads all settings and the two icon lists,
 * updates, adds and deletes settings, uploads and serves customization icons, and uploads files
 * and setting values. It also downloads a setting value by namespace and name. The upload
 * operations take the raw POST body as a stream, and GetCustomizationIcon and Download return
 * streams; the rest exchange request and response objects. All operations use the admin cookie
 * session, and the icon read and the download add further DORDALIXOperation options.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.Request;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.WCF;

namespace Galtarix.DORDALIX.Services.Contracts.Administrative
{
    [ServiceContract(Name = "AdminSettingsService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IAdminSettingsService
    {
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/settings")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminSettingsResponse GetSettings();

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/settings/customization/shortcuticonlist/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminSettingsResponse GetShortcutIconList();

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/settings/customization/destinationiconlist/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminSettingsResponse GetDestinationIconList();

        /// <summary>
        /// GetSettings and UpdateSettings share the settings path and differ by verb, GET versus
        /// PUT, with the changes carried in an AdminSettingsUpdateRequest.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/settings/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminSetting> UpdateSettings(AdminSettingsUpdateRequest request);

        /// <summary>
        /// The icon file name comes as a single path segment and the reply is an
        /// AdminSettingsResponse, the same type the icon list reads return.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/settings/customization/deleteicon/{imageFile}/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminSettingsResponse DeleteIcon(string imageFile);

        /// <summary>
        /// WebGet is the GET form of WebInvoke here; the attribute also turns on SessionHandling
        /// and names a static image path through NoSessionStaticURL, and DORDALIXOperation decides
        /// how those apply.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/settings/customization/icon/{iconFile}/")]
        [DORDALIXOperation(SessionHandling = true, NoSessionStaticURL = @"Administrative/images/icon-nosession.png", UseAdminCookieSession = true)]
        Stream GetCustomizationIcon(string iconFile);

        /// <summary>
        /// The bare body style makes the whole POST body the stream, and the contract Name sets the
        /// wire operation name.
        /// </summary>
        [OperationContract(Name = "UploadCustomizationIcon")]
        [WebInvoke(Method = "POST", UriTemplate = "/settings/customization/uploadicon/", BodyStyle = WebMessageBodyStyle.Bare)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminSettingsResponse UploadCustomizationIcon(Stream upload);

        /// <summary>
        /// Like the icon upload, this reads the raw request body as a stream, but it replies with a
        /// GenericResponse.
        /// </summary>
        [OperationContract(Name = "UploadEVRSFile")]
        [WebInvoke(Method = "POST", UriTemplate = "/settings/customization/uploadevrsfile/", BodyStyle = WebMessageBodyStyle.Bare)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        GenericResponse UploadEVRSFile(Stream upload);

        #region Settings
        /// <summary>
        /// Adding a setting uses PUT and returns an update response, not a create response.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/settings/add")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminSetting>AddSetting(AdminSettingCreateRequest request);

        /// <summary>
        /// Deletion is a PUT with a request object in the body rather than an HTTP DELETE, and it
        /// returns only a ResponseBase.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/settings/delete")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        ResponseBase DeleteSettings(AdminSettingsDeleteRequest request);
        #endregion

        #region General Settings Saving

        /// <summary>
        /// The setting value arrives as the raw POST body stream under the wire name
        /// UploadSettingValue.
        /// </summary>
        [OperationContract(Name = "UploadSettingValue")]
        [WebInvoke(Method = "POST", UriTemplate = "/settings/customization/uploadsetting/", BodyStyle = WebMessageBodyStyle.Bare)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        GenericResponse UploadSettingValue(Stream fileContents);
        
        /// <summary>
        /// The {namespace} variable binds to the nameSpace parameter because WCF matches template
        /// variables to parameter names without regard to case; SupportsCaching is set only on this
        /// operation in this contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/settings/customization/downloadsettingvalue/{namespace}/{name}/")]
        [DORDALIXOperation(SupportsCaching=true, UseAdminCookieSession = true)]
        Stream Download(string nameSpace, string name);

        #endregion
    }
}
