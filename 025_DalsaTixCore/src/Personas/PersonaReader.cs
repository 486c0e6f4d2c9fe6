namespace DalsaTix.Core.Personas
{
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using PersonaId = DalsaTix.Core.Model.Personas.PersonaIdentity;

/// <summary>
/// Read-only facade over the persona repository. Each call runs in a scope created with Suppress,
/// so the read does not enlist in any transaction the caller already holds and sees only committed
/// data.
/// </summary>
public class PersonaReader
{
   /// <summary>
	/// Returns a Persona based upon the supplied id.
	/// </summary>
	/// <param name="personaIdentity">Unique identifier for a persona</param>
	public Persona GetPersona(PersonaId personaIdentity)
   {
      // Stays null if the repository call throws; the exception leaves the scope without Complete
      // and propagates.
      Persona persona = null;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         persona = RepositoryFactory.CreatePersonaRepository().GetPersona(personaIdentity);
         // Complete comes after the read so that a failed read never marks the scope as done.
         ts.Complete();
      }
      return (persona);
   }

   /// <summary>
	/// Returns the list of personas.
	/// </summary>
	public PersonaCollection GetPersonas(CategoryIdentity category)
   {
      PersonaCollection personaCollection = null;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         // Page index 0 is passed, so this overload returns only what the repository gives for the
         // first page.
         personaCollection = RepositoryFactory.CreatePersonaRepository().GetPersonas(category, 0);
         ts.Complete();
      }
      return (personaCollection);
   }

   /// <summary>
	/// Returns the lightweight list of personas.
	/// </summary>
	public PersonasResult GetPersonas(CategoryIdentity category, int pageIndex, bool initialFetch)
   {
      // PageSize and TotalCount stay at their defaults unless initialFetch is true, so later page
      // requests skip the count query.
      var result = new PersonasResult();
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         var repository = RepositoryFactory.CreatePersonaRepository();
         // Personas is filled on every call, whatever the value of initialFetch.
         result.Personas = repository.GetPersonas(category, pageIndex);

         if (initialFetch)
         {
            // The page size comes from server settings rather than from the caller.
            result.PageSize = GlobalSettings.ServerSettings.ServerEntity.DesignerListPageSize;
            // The count uses the same repository instance and scope as the page read.
            result.TotalCount = repository.GetPersonasCount(category);
         }
         ts.Complete();
      }
      return result;
   }
   
	/// <summary>
	/// Returns the PersonaIdentity for the supplied PersonaIdentity.
	/// </summary>
	public PersonaId GetPersonaIdentity(PersonaId personaIdentity)
	{
		using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
		{
			// The identity returned by the repository replaces the one passed in, and is what
			// the caller receives.
			personaIdentity = RepositoryFactory.CreatePersonaRepository().GetPersonaIdentity(personaIdentity);
			ts.Complete();
		}
		return personaIdentity;
	}
	
	/// <summary>
	/// Returns a persona based upon the supplied resource.
	/// </summary>
	public Persona GetPersonaForResource(ResourceIdentity resource)
   {
      Persona persona = null;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         persona = RepositoryFactory.CreatePersonaRepository().GetPersonaForResource(resource);
         ts.Complete();
      }
      return (persona);
   }
	
	/// <summary>
	/// Returns the collection of personas relative to the specified parent resource collections.
	/// </summary>
	public PersonaCollection GetPersonaCollection(ResourceCollection resourceCollection)
   {
      // Only the collection is checked for null; an empty collection is still passed to the
      // repository.
      ArgumentValidator.ValidateForNotNull("resourceCollection", resourceCollection);
      PersonaCollection personaColl = new PersonaCollection();

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         // The empty collection created above is replaced by the repository result whenever the
         // call returns.
         personaColl = RepositoryFactory.CreatePersonaRepository().GetPersonaCollection(resourceCollection);
         ts.Complete();
      }
      return (personaColl);
   }
   
   public PersonaCollection GetPersonasByIdentities(Model.StringCollection personaIds)
   {
      PersonaCollection personas = null;
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         // personaIds is passed to the repository unchecked, so null and empty handling is left to
         // the repository.
         personas = RepositoryFactory.CreatePersonaRepository().GetPersonas(personaIds);
         ts.Complete();
      }

      return personas;
   }
   
	/// <summary>
	/// Returns a bool based upon the existance of the persona supplied with the PersonaIdentity.
	/// </summary>
	public bool DoesPersonaExist(PersonaId personaIdentity)
   {
      bool exists = false;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         exists = RepositoryFactory.CreatePersonaRepository().DoesPersonaExist(personaIdentity);
         ts.Complete();
      }

      return exists;
   }

   /// <summary>
   /// Returns persona identities for the supplied package artifact filter.
   /// </summary>
   public PersonaIdentityCollection GetPersonaIdentitiesForCategories(Model.SpaPackages.PackageArtifactFilter packageArtifactFilter)
   {
      ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
      var personaIdentities = new PersonaIdentityCollection();

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         // The pre-built empty collection is replaced by the repository result.
         personaIdentities = RepositoryFactory.CreatePersonaRepository().GetPersonaIdentitiesForCategories(packageArtifactFilter);
         ts.Complete();
      }
      return personaIdentities;
   }
}

}
