/*
 * Defines the WCF service contract for personas: adding, reading, updating and deleting them,
 * listing them by category either whole or by page, and assigning them to resources and group
 * members. Every operation takes a session identifier first and declares CustomExceptionDetail as
 * its typed fault.
 */
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common.ErrorHandling;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Only members marked OperationContract are exposed to WCF clients.
    /// </summary>
    [ServiceContract]
    public interface IPersonaService
    {
        /// <summary>
        /// Declaring the fault lets clients catch FaultException of CustomExceptionDetail.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddPersona(string sessionId, Persona persona);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        Persona GetPersona(string sessionId, PersonaIdentity personaIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdatePersona(string sessionId, Persona persona);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DeletePersona(string sessionId, PersonaIdentity persona);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        PersonaCollection GetPersonas(string sessionId, CategoryIdentity category);

        /// <summary>
        /// A distinct name is needed because a WCF contract cannot hold two operations named
        /// GetPersonas unless OperationContract sets Name. Page size is not part of the contract.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        PersonasResult GetPersonas2(string sessionId, CategoryIdentity category, int pageIndex, bool initialFetch);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateGroupMembersWithPersona(string sessionId, ResourceIdentity groupResource, PersonaIdentity persona);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RemoveGroupMembersPersona(string sessionId, ResourceIdentity groupResource);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateResourcePersona(string sessionId, ResourceIdentity resource, PersonaIdentity persona);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        Persona GetPersonaForResource(string sessionId, ResourceIdentity resource);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        PersonaIdentity GetPersonaIdentity(string sessionId, PersonaIdentity personaIdentity);
    }
}
