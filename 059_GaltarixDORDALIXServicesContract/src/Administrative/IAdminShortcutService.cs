/*
 * Declares the admin REST contract for shortcuts. It lists, creates, reads, updates and deletes
 * them singly or in bulk, reads and updates the configs of several at once, copies them and
 * fetches configuration fields. Several operations share a path and differ only by verb.
 * /shortcuts/ serves GetAll on GET, GetMultipleShortcutConfigs on POST and
 * UpdateMultipleShortcutConfigs on PUT. /shortcut/ serves Create on POST and Update on PUT.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.WCF;

namespace Galtarix.DORDALIX.Services.Contracts.Administrative
{
    [ServiceContract(Name = "IAdminShortcutService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IAdminShortcutService
    {
        #region CRUD
        /// <summary>
        /// GET on /shortcuts/ lands here, while POST and PUT on the same path go to the
        /// multiple-config operations.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/shortcuts/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminShortcutListResponse GetAll();

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/shortcut/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectCreateResponse<AdminShortcut> Create(AdminShortcutCreateRequest request);

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/shortcut/{id}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminShortcutInfoResponse Read(string id);

        /// <summary>
        /// A read done as a POST, so that the id list can travel as a JSON array in the request
        /// body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/shortcuts/", RequestFormat = WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectMulitpleInfoResponse GetMultipleShortcutConfigs(List<string> ids);

        /// <summary>
        /// PUT on /shortcuts/ takes an AdminObjectUpdateMulitpleRequest covering several shortcuts
        /// and returns a single update response.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/shortcuts/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminShortcut> UpdateMultipleShortcutConfigs(AdminObjectUpdateMulitpleRequest request);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/shortcut/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminShortcut> Update(AdminShortcutUpdateRequest request);

        /// <summary>
        /// The {id} segment binds to the id parameter by name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/shortcut/{id}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminShortcut> Delete(string id);

        /// <summary>
        /// The literal deleteshortcuts segment wins over Delete's {id} variable, and the ids arrive
        /// as a JSON array in the DELETE body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/shortcut/deleteshortcuts/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminShortcut> DeleteShortcuts(List<string> ids);
        #endregion

        #region Actions
        /// <summary>
        /// Copying takes a JSON array of ids in a PUT body and replies with a bare ResponseBase.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/shortcut/copy/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        ResponseBase CopyShortcuts(List<string> ids);
        #endregion

        #region Configure
        /// <summary>
        /// Field configuration is a POST with an AdminShortcutConfigRequest body on the literal
        /// fields path, separate from the GET read on /shortcut/{id}.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/shortcut/fields/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminShortcutConfigResponse Configure(AdminShortcutConfigRequest request);
        #endregion
    }

}
