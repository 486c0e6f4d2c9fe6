using DalsaTix.Core.Model.Activities;
using DalsaTix.Integration.Common.ErrorHandling;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Web service interface for dealing with custom activity types.
    /// </summary>
    [ServiceContract]
    public interface ICustomActivityTypeService
    {
        /// <summary>
        /// Fetches the collection of custom service groups
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="customServiceGroupFilter">The custom service filter used to control the query.</param>
        /// <returns>The collection of custom-service-group summaries.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to get the collection of custom service groups, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceGroupCollection GetCustomServiceGroups(string sessionId, CustomServiceGroupFilter customServiceGroupFilter);

        /// <summary>
        /// Adds the custom service group
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="customServiceGroup">The custom service group.</param>
        /// <returns>The added custom service group.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to add the custom service group, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceGroup AddCustomServiceGroup(string sessionId, CustomServiceGroup customServiceGroup);

        /// <summary>
        /// Updates the custom service group
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="customServiceGroup">The custom service group.</param>
        /// <remarks>
        /// If an exception occurs while attempting to update the custom service group, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCustomServiceGroup(string sessionId, CustomServiceGroup customServiceGroup);

        /// <summary>
        /// Deletes the custom service group.
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="customServiceGroupIdentity">The custom service group identity.</param>
        /// <remarks>
        /// If an exception occurs while attempting to delete the custom service group, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCustomServiceGroup(string sessionId, CustomServiceGroupIdentity customServiceGroupIdentity);

        /// <summary>
        /// Fetches the collection of custom services for the specified filter.
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="customServiceFilter">The custom service filter used to control the query.</param>
        /// <returns>The collection of custom-service summaries.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to retrieve the collection of custom services, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceSummaryCollection GetCustomServices(string sessionId, CustomServiceFilter customServiceFilter);

        /// <summary>
        /// Deletes the custom service
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="customServiceIdentity">The custom service.</param>
        /// <remarks>
        /// If an exception occurs while attempting to delete the custom service, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCustomService(string sessionId, CustomServiceIdentity customServiceIdentity);

        /// <summary>
        /// Fetches the custom service definition.
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="customServiceIdentity">The custom service identity.</param>
        /// <returns>The custom service definition for the specified identity.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to get the custom service, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomService GetCustomService(string sessionId, CustomServiceIdentity customServiceIdentity);

        /// <summary>
        /// Executes the custom service
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="customServiceIdentity">The custom service identity.</param>
        /// <param name="inputs">The collection of input values for the custom service to be executed.</param>
        /// <returns>The collection of custom service output values.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to execute the custom service, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceOutputCollection ExecuteCustomService(string sessionId, CustomServiceIdentity customServiceIdentity, CustomServiceInputCollection inputs);

        /// <summary>
        /// Gets custom service association objects.
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="customServiceIdentity">The custom service identity.</param>
        /// <returns>The collection of custom service association objects.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomServiceAssociations GetCustomServiceAssociations(string sessionId, CustomServiceIdentity customServiceIdentity);
    }
}
