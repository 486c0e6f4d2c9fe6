using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Agility.Sdk.Model.Activities;
using DalsaTix.Integration;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// It provides infra to get custom activities infomration from server
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
        Name = "ICustomActivityTypeService")]
    public interface ICustomActivityTypeService
    {
        /// <summary>
        /// Returns custom sevice groups based on the filter criteria.
        /// </summary>
        /// <param name="sessionId">session id / user token</param>
        /// <param name="customServiceGroupFilter">Filter criteria for the service groups to be returned</param>
        /// <returns>Custom sevice groups</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification="Mathed should return two primitive types")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceGroupCollection GetCustomServiceGroups(string sessionId, CustomServiceGroupFilter customServiceGroupFilter);

        /// <summary>
        /// Adds a custome service group.
        /// </summary>
        /// <param name="sessionId">session token</param>
        /// <param name="customServiceGroup">Custom service group to add</param>
        /// <returns>Added custom service group</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceGroup AddCustomServiceGroup(string sessionId, CustomServiceGroup customServiceGroup);

        /// <summary>
        /// Updates the custom service group
        /// </summary>
        /// <param name="sessionId">session token</param>
        /// <param name="customServiceGroup">Custom service group to update</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCustomServiceGroup(string sessionId, CustomServiceGroup customServiceGroup);

        /// <summary>
        /// Deletes the custom service group
        /// </summary>
        /// <param name="sessionId">session token</param>
        /// <param name="customServiceGroupIdentity">Custom service group identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCustomServiceGroup(string sessionId, CustomServiceGroupIdentity customServiceGroupIdentity); 

        /// <summary>
        /// Returns the custom service summaries based on the filter criteria
        /// </summary>
        /// <param name="sessionId">session id / user token</param>
        /// <param name="customServiceFilter">Filter criteria for the services to be returned</param>
        /// <returns>Custom sevice groups</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceSummaryCollection GetCustomServices(string sessionId, CustomServiceFilter customServiceFilter);

        /// <summary>
        /// Deletes the custom service
        /// </summary>
        /// <param name="sessionId">session id / user token</param>
        /// <param name="customServiceIdentity">Identity of the Custom Service to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCustomService(string sessionId, CustomServiceIdentity customServiceIdentity);

        /// <summary>
        /// Gets custom service details
        /// </summary>
        /// <param name="sessionId">session id / user token</param>
        /// <param name="customServiceIdentity">Identity of the Custom Service for which details to be returned</param>
        /// <returns>Custom service details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomService GetCustomService(string sessionId, CustomServiceIdentity customServiceIdentity);

        /// <summary>
        /// Executes the custom service
        /// </summary>
        /// <param name="sessionId">session id / user token</param>
        /// <param name="customServiceIdentity">Identity of the custom service to execute</param>
        /// <param name="inputs">Inputs required for the custom service</param>
        /// <returns>Outputs from custom service</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceOutputCollection ExecuteCustomService(string sessionId, CustomServiceIdentity customServiceIdentity, CustomServiceInputCollection inputs);

        /// <summary>
        /// Executes the custom service
        /// </summary>
        /// <param name="sessionId">session id / user token</param>
        /// <param name="customServiceExecutionData">Custom service execution data containing
        /// service identity and inputs required for the custom service</param>
        /// <returns>Outputs from custom service</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceOutputCollection ExecuteCustomService2(string sessionId, CustomServiceExecutionData customServiceExecutionData);

        /// <summary>
        /// Returns custom service associations
        /// </summary>
        /// <param name="sessionId">SERVER session identifier</param>
        /// <param name="customServiceIdentity">custom service identity to look for associations</param>
        /// <returns>associations found, otherwise empty collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceAssociations GetCustomServiceAssociations(string sessionId, CustomServiceIdentity customServiceIdentity);
    }
}
