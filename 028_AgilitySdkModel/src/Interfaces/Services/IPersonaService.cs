/*
 * Declares the WCF contract for persona definitions and for assigning them to resources. Personas
 * are added, read, updated and deleted by PersonaIdentity and listed per CategoryIdentity. They
 * can be set on or read from a single resource, or set on or removed from a group resource's
 * members. Every call sends a session identifier first and may return a CustomExceptionDetail
 * fault.
 */
using System.ServiceModel;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Personas;
using Agility.Sdk.Model.Resources;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
	[ServiceContract(Name = "IPersonaService",
								  Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public interface IPersonaService
	{
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void AddPersona(string sessionId, Persona persona);

		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Persona GetPersona(string sessionId, PersonaIdentity personaIdentity);

		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UpdatePersona(string sessionId, Persona persona);

		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeletePersona(string sessionId, PersonaIdentity persona);

		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		PersonaCollection GetPersonas(string sessionId, CategoryIdentity category);

		/// <summary>
		/// Adds a page index and an initialFetch flag to the GetPersonas request and returns a
		/// PersonasResult instead of a bare PersonaCollection; both remain separate operations.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		PersonasResult GetPersonas2(string sessionId, CategoryIdentity category, int pageIndex, bool initialFetch);

		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UpdateGroupMembersWithPersona(string sessionId, ResourceIdentity groupResource, PersonaIdentity persona);

		/// <summary>
		/// Takes only the group resource and no persona, unlike UpdateGroupMembersWithPersona.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void RemoveGroupMembersPersona(string sessionId, ResourceIdentity groupResource);

		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UpdateResourcePersona(string sessionId, ResourceIdentity resource, PersonaIdentity persona);

		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Persona GetResourcePersona(string sessionId, ResourceIdentity resource);
	}
}
