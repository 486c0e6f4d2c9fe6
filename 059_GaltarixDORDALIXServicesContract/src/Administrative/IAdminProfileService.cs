/*
 * Declares the admin REST contract for profiles. It covers listing, creating, reading and updating
 * them, deleting one by id and deleting many from a JSON list of ids. Each operation is marked
 * with DORDALIXOperation using the admin cookie session, and routing uses the verb plus path under
 * /profile/.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.WCF;

namespace Galtarix.DORDALIX.Services.Contracts.Administrative
{
    [ServiceContract(Name = "IAdminProfileService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IAdminProfileService
    {
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/profiles/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectListResponse<AdminProfile> GetAll();

        /// <summary>
        /// Create and Update take different request types but share the /profile/ path, so POST and
        /// PUT are what separate them.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/profile/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectCreateResponse<AdminProfile> Create(AdminProfileCreateRequest request);

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/profile/{id}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminProfileInfoResponse Read(string id);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/profile/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminProfile> Update(AdminProfileUpdateRequest request);

        /// <summary>
        /// The {id} segment binds to the id parameter by name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/profile/{id}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminProfile> Delete(string id);

        /// <summary>
        /// The ids travel as a JSON array in the DELETE body, and the literal deleteprofiles
        /// segment takes precedence over Delete's {id} variable.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/profile/deleteprofiles/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminProfile> DeleteProfiles(List<string> ids);
    }
}
