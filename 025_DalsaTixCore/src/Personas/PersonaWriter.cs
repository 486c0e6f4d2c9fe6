/*
 * Persists personas and their links to resources and group members. Each method makes one persona
 * repository call, created fresh from RepositoryFactory, inside a scope opened with
 * TransactionScopeOption.Required. Most methods first check their main argument for null. The
 * class keeps no state of its own. Because each scope joins any ambient transaction, a caller can
 * wrap several of these writes in one outer scope so that they commit or roll back together.
 */
namespace DalsaTix.Core.Personas
{
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;
using Model;

using PersonaId = DalsaTix.Core.Model.Personas.PersonaIdentity;

public class PersonaWriter
{
   /// <summary>
	/// Adds a Persona.
	/// </summary>
	public void AddPersona(Persona persona, ResourceIdentity resource, bool isImport)
   {
      ArgumentValidator.ValidateForNotNull("persona", persona);

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         RepositoryFactory.CreatePersonaRepository().AddPersona(persona, resource, isImport);
         // Complete is reached only when the repository call returns normally. If the call throws,
         // the scope is disposed without completing and the transaction does not commit.
         ts.Complete();
      }
   }	
	
	/// <summary>
	/// Updates a persona.
	/// </summary>
	public Persona UpdatePersona(Persona persona, ResourceIdentity resource, bool isImport)
   {
      ArgumentValidator.ValidateForNotNull("persona", persona);
      Persona updatedPersona = null;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         // The caller gets the object the repository returns, not the argument, so code that goes
         // on after an update should use this returned persona.
         updatedPersona = RepositoryFactory.CreatePersonaRepository().UpdatePersona(persona, resource, isImport);
         ts.Complete();
      }
      return (updatedPersona);
   }
   
   /// <summary>
	/// Deletes the persona.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required to pass the parameter with default value")]
	public void DeletePersona(PersonaId persona, bool raiseNotFoundException = false)
   {
      // raiseNotFoundException defaults to false and is passed unchanged to the repository along
      // with the identity.
      ArgumentValidator.ValidateForNotNull("persona", persona);

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         RepositoryFactory.CreatePersonaRepository().DeletePersona(persona, raiseNotFoundException);
         ts.Complete();
      }
	}
	
	public void UpdateGroupMembersWithPersona(ResourceIdentity groupResource, PersonaId persona)
   {
      ArgumentValidator.ValidateForNotNull("persona", persona);

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         RepositoryFactory.CreatePersonaRepository().UpdateGroupMembersWithPersona(groupResource, persona);
         ts.Complete();
      }
	}
	
	/// <summary>
	/// Removes the persona from the group members of the given groupResource.
	/// </summary>
	public void RemoveGroupMembersPersona(ResourceIdentity groupResource)
   {
		using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
		{
			RepositoryFactory.CreatePersonaRepository().RemoveGroupMembersPersona(groupResource);
			ts.Complete();
      }
   }
   
   public void UpdateResourcePersona(ResourceIdentity resource, PersonaId persona)
   {
      ArgumentValidator.ValidateForNotNull("persona", persona);

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         RepositoryFactory.CreatePersonaRepository().UpdateResourcePersona(resource, persona);
         ts.Complete();
      }
   }
   
   public void AddPersonas(PersonaCollection personas, ResourceIdentity resource, Model.StringCollection personasToAdd, bool isImport)
   {
      // The whole batch goes to the repository in one call inside one scope, so the additions
      // commit together or not at all.
      ArgumentValidator.ValidateForNotNull("personas", personas);
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         RepositoryFactory.CreatePersonaRepository().AddPersonas(personas, resource, personasToAdd, isImport);
         ts.Complete();
      }
   }
   	
}

}
