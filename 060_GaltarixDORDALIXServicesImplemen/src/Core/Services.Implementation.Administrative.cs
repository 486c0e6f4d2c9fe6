/*
 * Serves the admin console's profile operations by translating between the WCF admin objects and
 * the data layer. Each method asks DAOClassFactory.DefaultClassFactory for a profile DAO and
 * passes objects through AdminProfileHelper.Instance in both directions: request objects are
 * converted before the DAO call, and the DAO's result is converted back into the response. A read
 * of an unknown ID comes back as an error code rather than an exception. A single delete goes
 * through the batch delete path.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    using System.Collections.Generic;
    using System.ServiceModel.Activation;
    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;
    using Galtarix.DORDALIX.Services.Contracts;
    using Galtarix.DORDALIX.Services.Contracts.Administrative;
    using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;

    /// <summary>
    /// Allowed lets the service run whether or not the host has ASP.NET compatibility mode switched
    /// on.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AdminDeviceService : IAdminDeviceService
    {
    }

    /// <summary>
    /// The device profiles of the admin console: list, create, read, update and delete.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AdminProfileService : IAdminProfileService
    {
        /// <summary>
        /// Converts the DAO's complete profile list in one call; no filtering or paging happens
        /// here.
        /// </summary>
        public AdminObjectListResponse<AdminProfile> GetAll()
        {
            return new AdminObjectListResponse<AdminProfile>
            {
                AdminObjects = AdminProfileHelper.Instance.Convert(DAOClassFactory.DefaultClassFactory.GetProfileDAO().GetAll())
            };
        }

        public AdminObjectCreateResponse<AdminProfile> Create(AdminProfileCreateRequest request)
        {
            // The request object is converted to the data-layer form before insertion, and the
            // object Insert returns, not the request, is what goes back to the caller.
            var profile = DAOClassFactory.DefaultClassFactory.GetProfileDAO().Insert(AdminProfileHelper.Instance.Convert(request.AdminObject));
            return new AdminObjectCreateResponse<AdminProfile> { AdminObject = AdminProfileHelper.Instance.Convert(profile) };
        }

        public AdminProfileInfoResponse Read(string id)
        {
            var profile = DAOClassFactory.DefaultClassFactory.GetProfileDAO().Get(id);
            // A missing profile yields ErrorCode 1 and a message ending in the requested ID, for
            // example "Profile not found: p7", with AdminObject left unset.
            return profile == null
                ? new AdminProfileInfoResponse { ErrorCode = 1, ErrorMessage = "Profile not found: " + id }
                : new AdminProfileInfoResponse { AdminObject = AdminProfileHelper.Instance.Convert(profile) };
        }

        public AdminObjectUpdateResponse<AdminProfile> Update(AdminProfileUpdateRequest request)
        {
            // No existence check is made here; whatever Update returns is converted back for the
            // response.
            var profile = DAOClassFactory.DefaultClassFactory.GetProfileDAO().Update(AdminProfileHelper.Instance.Convert(request.AdminObject));
            return new AdminObjectUpdateResponse<AdminProfile> { AdminObject = AdminProfileHelper.Instance.Convert(profile) };
        }

        public AdminObjectDeleteResponse<AdminProfile> Delete(string id)
        {
            // Wraps the single ID in a list so that one deletion and many deletions share the same
            // skip-if-absent logic.
            return DeleteProfiles(new List<string> { id });
        }

        public AdminObjectDeleteResponse<AdminProfile> DeleteProfiles(List<string> ids)
        {
            // One DAO instance serves the whole batch.
            var dao = DAOClassFactory.DefaultClassFactory.GetProfileDAO();
            // A null ids list makes the foreach throw NullReferenceException; an empty list
            // deletes nothing.
            foreach (var id in ids)
            {
                // Each profile is fetched first because Delete takes the entity, not the ID; IDs
                // with no profile are skipped without error.
                var profile = dao.Get(id);
                if (profile != null)
                {
                    dao.Delete(profile);
                }
            }
            // The response is the same empty object whether every, some or none of the IDs
            // existed.
            return new AdminObjectDeleteResponse<AdminProfile>();
        }
    }
}
