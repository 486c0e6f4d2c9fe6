/*
 * Declares the REST contract the admin UI uses to manage notifications. It lets callers list them,
 * read, create and update them, delete them one at a time or in bulk, list the reason types, fetch
 * a configuration template and send a test email. Each operation ties an HTTP verb and URI
 * template to one method. Create and Update share a request type and a path, so the verb alone
 * decides which one runs.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.WCF;

namespace Galtarix.DORDALIX.Services.Contracts.Administrative
{
    /// <summary>
    /// Notification endpoints for the admin UI; every operation here reads the admin session cookie
    /// through DORDALIXOperation.
    /// </summary>
    [ServiceContract(Name = "IAdminNotificationService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IAdminNotificationService
    {
        #region CRUD

        /// <summary>
        /// The list uses the plural path /notifications/, while every single-item operation sits
        /// under /notification/.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/notifications/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminNotificationListResponse GetAll();

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/notificationreasontypes/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectListResponse<AdminNotificationReasonType> GetNotificationReasonTypes();
		   
		/// <summary>
		/// Create and Update both take AdminNotificationUpdateRequest on /notification/, so POST
		/// and PUT are what tell them apart; changing either verb would send the request to the
		/// other method.
		/// </summary>
		[OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/notification/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectCreateResponse<AdminNotification> Create(AdminNotificationUpdateRequest request);

        /// <summary>
        /// The {id} segment binds by name to the id parameter, so renaming one without the other
        /// breaks the binding.
        /// </summary>
        [OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/notification/{id}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminNotificationInfoResponse Get(string id);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/notification/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminNotification> Update(AdminNotificationUpdateRequest request);

        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/notification/{id}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminNotification> Delete(string id);

        /// <summary>
        /// This is a DELETE with a JSON array of ids in the body; the literal deletenotifications
        /// segment takes precedence over the {id} variable in Delete's template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/notification/deletenotifications/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminNotification> DeleteNotifications(List<string> ids);

        #endregion

        #region Configure Notification

        /// <summary>
        /// This takes no input and returns the same response type as Get, and the literal configure
        /// segment keeps it from being read as an {id} of that name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/notification/configure/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminNotificationInfoResponse ConfigureNotification();
        #endregion
		
        #region Actions

        /// <summary>
        /// The email settings to test arrive as a list of AdminSetting in the POST body, and the
        /// reply is a GenericResponse rather than one of the admin object responses.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/notification/sendtestemail/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        GenericResponse SendTestEmail(List<AdminSetting> emailSettings);

        #endregion
    }
}
