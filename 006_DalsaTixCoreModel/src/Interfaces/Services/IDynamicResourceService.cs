using System.ServiceModel;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Exposes operation contracts for the dynamic resource related functionality for the DalsaTix.
    /// </summary>
    [ServiceContract]
    public interface IDynamicResourceService
    {
        /// <summary>
        ///  Adds generic resource to dynamic resource information.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="resourceIdentity">Identity of the generic resource</param>
        /// <param name="existingDynamicResourceXml">Existing dyanmic resource list</param>
        /// <returns>Dynamic resouce infomration as a xml string</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        string AddGenericResource(string sessionId, ResourceIdentity resourceIdentity, string existingDynamicResourceXml);

        /// <summary>
        /// Deletes generic resource from dynamic resource information.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="resourceIdentity">Identity of the generic resource</param>
        /// <param name="existingDynamicResourceXml">Existing dyanmic resource list</param>
        /// <returns>Dynamic resource information.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DynamicResourceInfo DeleteGenericResource(string sessionId, ResourceIdentity resourceIdentity, string existingDynamicResourceXml);

        /// <summary>
        /// Deletes the given list of resources to from dynamic list.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="resourceIdentityCollection">Collecion of resources to be deleted.</param>
        /// <param name="existingDynamicXml">Existing dynamic resource xml.</param>
        /// <returns>Dynamic resource information.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DynamicResourceInfo DeleteResources(string sessionId, ResourceIdentityCollection resourceIdentityCollection, string existingDynamicXml);

        /// <summary>
        /// Gets the generic resources added to dynamic resource as xml information.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="resourceIdentityCollection">Collecion of resources to be added.</param>
        /// <param name="existingDynamicResourceXml">Existing dyanmic resource list</param>
        /// <returns>Dynamic resouce infomration as a xml string</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]        
        string AddResources(string sessionId, ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml);

        /// <summary>
        /// Gets number of resources from the given dynamic xml.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dynamicXml">generic dynamic xml to gather resources from.</param>
        /// <returns>Total resources count from dynamic xml.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        int GetNumberOfResources(string sessionId, string dynamicXml);

        /// <summary>
        /// Add resources of a role to a dynamic resource collection.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="roleIdentity">Identity of the role.</param>
        /// <param name="jobIdentity">Defines the identity of the job. Will not be null.</param>
        /// <param name="existingDynamicXml">Exisiting dynamic allocation list.</param>
        /// <returns>Dynamic set with role and resources.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]        
        string AddResourcesUsingJobRole(string sessionId, RoleIdentity roleIdentity, JobIdentity jobIdentity, string existingDynamicXml);
    }
}
