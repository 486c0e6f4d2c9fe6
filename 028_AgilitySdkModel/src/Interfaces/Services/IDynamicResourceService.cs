namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;

    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Roles;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Service methods for dynamic resource
    /// </summary>
    [ServiceContract(Name = "IDynamicResourceService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IDynamicResourceService
    {
        /// <summary>
        /// Adds a single resource as allowed to an existing dynamicXml
        /// </summary>
        /// <remarks>Clients wishing to add multiple resources might want to use 'AddResources'</remarks>
        /// <param name="sessionId">The session id</param>
        /// <param name="resourceIdentity">Resource identity</param>
        /// <param name="existingDynamicResourceXml">
        ///     the xml to which the resource should be added. For maximum performance
        ///     clients can cache this response from 'GetDynamicResources' and pass it here
        /// </param>
        /// <returns>new modified dynamicResourceXml</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string AddResource(string sessionId, ResourceIdentity resourceIdentity, string existingDynamicResourceXml);

        /// <summary>
        /// Deletes a single resource from an existing dynamicXml
        /// </summary>
        /// <remarks>Clients wishing to remove multiple resources might want to use 'DeleteResources'</remarks>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">Resource identity</param>
        /// <param name="existingDynamicResourceXml">
        ///     the xml from which the resource should be removed. For maximum performance
        ///     clients can cache this response from 'GetDynamicResources' and pass it here
        /// </param>
        /// <returns>
        /// The new modified dynamicResourceXml
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DynamicResourceInfo DeleteResource(string sessionId, ResourceIdentity resourceIdentity, string existingDynamicResourceXml);

        /// <summary>
        /// Deletes a list of resources from an existing dynamicXml
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="resourceIdentityCollection">list of resource identities to remove</param>
        /// <param name="existingDynamicXml">
        ///     the xml from which the resources should be removed. For maximum performance
        ///     clients can cache this response from 'GetDynamicResources' and pass it here
        /// </param>
        /// <returns>
        /// The new modified dynamicResourceXml
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DynamicResourceInfo DeleteResources(string sessionId, ResourceIdentityCollection resourceIdentityCollection, string existingDynamicXml);

        /// <summary>
        /// Adds a list of resources (a.k.a. 'Allowed') to an existing dynamicXml
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentityCollection">A list of resource identities to add</param>
        /// <param name="existingDynamicResourceXml">
        ///     the xml to which the resources should be added. For maximum performance
        ///     clients can cache this response from 'GetDynamicResources' and pass it here
        /// </param>
        /// <returns>
        /// The new modified dynamicXml
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string AddResources(string sessionId, ResourceIdentityCollection resourceIdentityCollection, string existingDynamicResourceXml);
        
        /// <summary>
        /// Retrieves the number of dynamic resource
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="dynamicXml">The existing dynamic resource xml</param>
        /// <returns>
        /// The number of dynamic resources
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetNumberOfResources(string sessionId, string dynamicXml);

        /// <summary>
        /// Adds dynamic resources to the current resource for a job.
        /// </summary>
        /// <remarks>
        /// The roles that can complete the next human activity will be added to the dynamic resource xml.
        /// </remarks>
        /// <param name="sessionId">The session id</param>
        /// <param name="roleIdentity">Role identity</param>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="existingDynamicXml">Existing dynamic xml
        /// </param>
        /// <returns>The new dynamic resource.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string AddResourcesUsingJobRole(string sessionId, RoleIdentity roleIdentity, JobIdentity jobIdentity, string existingDynamicXml);
    }
}
