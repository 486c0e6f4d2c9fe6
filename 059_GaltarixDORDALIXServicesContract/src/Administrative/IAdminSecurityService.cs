using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Request;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Response;
using Galtarix.DORDALIX.WCF;

namespace Galtarix.DORDALIX.Services.Contracts.Administrative
{
    /// <summary>
    /// Represents a WCF Security service for Admin sites.
    /// </summary>
    [ServiceContract]
    public interface IAdminSecurityService
    {
        #region User
        /// <summary>
        /// Gets all users.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/security/users")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectListResponse<AdminUser> GetUsers(AdminObjectListRequest<AdminUser> request);

        /// <summary>
        /// Search User
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/security/searchuser")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminSearchUserResponse SearchUser(AdminSearchUserRequest request);

        /// <summary>
        /// Gets user.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/security/user")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminUserResponse GetUser(AdminUserRequest request);

        /// <summary>
        /// Update object
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/security/saveuser")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminUser> UpdateUser(AdminUserUpdateRequest request);
        #endregion

        #region Groups
        /// <summary>
        /// Gets all groups.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/security/groups")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectListResponse<AdminGroup> GetGroups(AdminObjectListRequest<AdminGroup> request);

        /// <summary>
        /// Gets group.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/security/group")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminGroupResponse GetGroup(AdminGroupRequest request);

        /// <summary>
        /// Update object
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/security/savegroup")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminGroup> UpdateGroup(AdminGroupUpdateRequest request);
        #endregion

        #region Roles

        /// <summary>
        /// Get all roles
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/roles/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectListResponse<AdminRole> GetRoles();
        
        /// <summary>
        /// Creates role
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/role/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectCreateResponse<AdminRole> CreateRole(AdminRoleUpdateRequest request);

        /// <summary>
        /// Updates the role using RoleID as key
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/role/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminRole> UpdateRole(AdminRoleUpdateRequest request);

        /// <summary>
        /// Gets the role.
        /// </summary>
        /// <param name="roleid">The role id.</param>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/role/{roleid}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminRoleInfoResponse GetRole(string roleid);

        /// <summary>
        /// Deletes the role using roleID
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/role/{id}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminRole> DeleteRole(string id);

        /// <summary>
        /// Deletes roles using roleIDs.
        /// </summary>
        /// <param name="ids">The ids.</param>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/role/deleteroles/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminRole> DeleteRoles(List<string> ids);

        /// <summary>
        /// Configures the role.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/role/configure/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminRoleInfoResponse ConfigureRole();
        #endregion
    }
}
