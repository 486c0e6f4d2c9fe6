/*
 * Declares the admin REST contract for packages. It covers listing, creating, reading, updating
 * and deleting them, bulk deletion by name, export, upload and import. Upload takes the raw POST
 * body as a stream and returns its own response, while import is a separate POST that takes an
 * AdminPackageImportRequest. Read works by id, but both delete operations take names.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.WCF;

namespace Galtarix.DORDALIX.Services.Contracts.Administrative
{
    [ServiceContract(Name = "IAdminPackageService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IAdminPackageService
    {
        #region CRUD

        /// <summary>
        /// Unlike the other list paths, this one has no trailing slash.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/packages")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectListResponse<AdminPackage> GetAll();

        /// <summary>
        /// Create and Update take different request types, AdminPackageCreateRequest and
        /// AdminPackageUpdateRequest, on the same /package/ path, told apart by POST and PUT.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/package/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectCreateResponse<AdminPackage> Create(AdminPackageCreateRequest request);

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/package/{id}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminPackageInfoResponse Read(string id);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/package/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectUpdateResponse<AdminPackage> Update(AdminPackageUpdateRequest request);

        /// <summary>
        /// The segment is bound to name, not id, so a package is deleted by the same key that
        /// DeletePackages and Export use.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/package/{name}")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminPackage> Delete(string name);

        /// <summary>
        /// This takes a JSON array of names in the DELETE body; the literal deletepackages segment
        /// wins over the {name} variable in Delete's template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/package/deletepackages/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminObjectDeleteResponse<AdminPackage> DeletePackages(List<string> names);

        #endregion

        #region Actions

        /// <summary>
        /// Export carries no DORDALIXOperation attribute, unlike every other operation here, and
        /// returns the package as a raw stream selected by query string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/package/export/?name={name}&exportName={exportName}")]
        Stream Export(string name, string exportName);

        /// <summary>
        /// With a bare body style the whole request body becomes the stream, and the contract Name
        /// gives the wire operation the name UploadPackage, separate from the method name.
        /// </summary>
        [OperationContract(Name = "UploadPackage")]
        [WebInvoke(Method = "POST", UriTemplate = "/package/upload/", BodyStyle = WebMessageBodyStyle.Bare)]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminPackageUploadResponse Upload(Stream fileContents);

        /// <summary>
        /// This is exposed on the wire as ImportPackage and takes a JSON request object instead of
        /// a stream.
        /// </summary>
        [OperationContract(Name = "ImportPackage")]
        [WebInvoke(Method = "POST", UriTemplate = "/package/import/")]
        [DORDALIXOperation(UseAdminCookieSession = true)]
        AdminPackageImportResponse Import(AdminPackageImportRequest request);
        #endregion
    }

}
