using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Encapsulated Repository Interface to encapsulate persistence mechanism
    /// </summary>
    public interface IPersonaRepository
    {
        /// <summary>
        /// Adds Persona
        /// </summary>
        /// <param name="persona"></param>
        /// <param name="resource"></param>
        /// <param name="isImport"></param>
        void AddPersona(Persona persona, ResourceIdentity resource, bool isImport);

        /// <summary>
        /// Gets the  user role.
        /// </summary>
        /// <param name="personaIdentity"></param>
        /// <returns></returns>
        Persona GetPersona(PersonaIdentity personaIdentity);

        /// <summary>
        /// Updates a persona in repository.
        /// </summary>
        /// <param name="persona">Persona containing persona data for which Persona is to be updated. </param>
        /// <param name="resource"> </param>
        /// <param name="isImport"> </param>
        Persona UpdatePersona(Persona persona, ResourceIdentity resource, bool isImport);

        /// <summary>
        /// Deletes a persona in repository.
        /// </summary>
        /// <param name="persona">Persona containing persona data for which Persona is to be deleted. </param>
        /// <param name="raiseNotFoundException">Boolean variable to specify whether to raise error if identity is invalid.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required to pass the parameter with default value")]
        void DeletePersona(PersonaIdentity persona, bool raiseNotFoundException = false);

        /// <summary>
        /// Gets the  user roles for the given category.
        /// </summary>
        /// <param name="category">Containing the persona name.</param>
        /// <param name="pageIndex">Index of the page to be retrieved.</param>
        /// <returns></returns>
        PersonaCollection GetPersonas(CategoryIdentity category, int pageIndex = 0);

        /// <summary>
        /// Gets the number of user roles for the given category.
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        int GetPersonasCount(CategoryIdentity category);

        /// <summary>
        /// Updates the Persona with Group resource members
        /// </summary>
        /// <param name="groupResource"></param>
        /// <param name="persona"></param>
        void UpdateGroupMembersWithPersona(ResourceIdentity groupResource, PersonaIdentity persona);

        /// <summary>
        /// Removes the Persona  for each group member
        /// </summary>
        /// <param name="groupResource"></param>
        void RemoveGroupMembersPersona(ResourceIdentity groupResource);

        /// <summary>
        /// Updates the Persona with resource
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="persona"></param>
        void UpdateResourcePersona(ResourceIdentity resource, PersonaIdentity persona);
        
        /// <summary>
        /// Gets the Persona for resource
        /// </summary>
        /// <param name="resource"></param>
        /// <returns></returns>
        Persona GetPersonaForResource(ResourceIdentity resource);

        /// <summary>
        /// Gets the identity for the corresponding Persona
        /// </summary>
        /// <param name="personaIdentity"></param>
        /// <returns></returns>
        PersonaIdentity GetPersonaIdentity(PersonaIdentity personaIdentity);

        /// <summary>
        /// Gets the Personas for the given resources.
        /// </summary>
        /// <param name="resourceCollection"></param>
        /// <returns></returns>
        PersonaCollection GetPersonaCollection(ResourceCollection resourceCollection);

        /// <summary>
        /// Adds Personas
        /// </summary>
        /// <param name="personas"></param>
        /// <param name="resource"></param>
        /// <param name="personasToAdd"></param>
        /// <param name="isImport"></param>
        void AddPersonas(PersonaCollection personas, ResourceIdentity resource, StringCollection personasToAdd, bool isImport);

        /// <summary>
        /// Get Personas using identities
        /// </summary>
        /// <param name="personaIds">Collection of Persona ids.</param>
        /// <returns>Collection of Personas </returns>
        PersonaCollection GetPersonas(StringCollection personaIds);

        /// <summary>
        /// Gets the personas associated with categories
        /// </summary>
        /// <param name="packageArtifactFilter"></param>
        /// <returns></returns>
        PersonaIdentityCollection GetPersonaIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

        /// <summary>
        /// Checks whether a persona with this identity is already stored, for example before adding
        /// or importing one.
        /// </summary>
        bool DoesPersonaExist(PersonaIdentity personaIdentity);
    }
}
