using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Hosting;
using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Configuration;

using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;

using DalsaTix.Core.Categories;
using DalsaTix.Core.Users;
using DalsaTix.Core.Personas;


namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Service for managing personas
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class PersonaService : DefaultServiceBehavior, IPersonaService
    {   
        #region IPersonaService Members

        /// <summary>
        /// Create a new persona
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="persona">required</param>
        public void AddPersona(string sessionId, Persona persona)
        {
            // Validate mandatory parameters
            ArgumentValidator.ValidateForNotNull("Persona", persona);
	        
            try
            {
                // Validate the session 
                ResourceIdentity identity = SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Write);

                // Validate access to the specified category
                CategoryReader reader = new CategoryReader();
                bool hasAccess = false;
                if ((persona.Category != null) && (!String.IsNullOrEmpty(persona.Category.Id)))
                {
                    hasAccess = reader.HasAccess(identity, persona.Category);
                }

                if (!hasAccess)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AddPersonaInsufficientCategoryPermissions);
                }

                // Invoke the persona writer
                PersonaWriter writer = new PersonaWriter();
                persona.LastModifiedDate = DateTime.Now;
                writer.AddPersona(persona, identity, false);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets a specified persona
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="personaIdentity">required</param>
        /// <returns>A Persona</returns>
        public Persona GetPersona(string sessionId, PersonaIdentity personaIdentity)
        {
            // Validate mandatory parameters
            ArgumentValidator.ValidateForNotNull("PersonaIdentity", personaIdentity);

            // Return object
            Persona persona = null;

            try
            {
                // Validate the session 
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                // Generate the SQL and convert to a collection
                PersonaReader reader = new PersonaReader();
                persona = reader.GetPersona(personaIdentity);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);

            }

            return persona;
        }

        /// <summary>
        /// Updates a specified persona
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="persona">required</param>
        public void UpdatePersona(string sessionId, Persona persona)
        {
            // Validate mandatory parameters
            ArgumentValidator.ValidateForNotNull("Persona", persona);
	        
            try
            {
                // Validate the session 
                ResourceIdentity identity = SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Write);

                // Validate access to the specified category
                PersonaReader personaReader = new PersonaReader();
                Persona existingPersona = personaReader.GetPersona(persona.Identity);

                CategoryReader reader = new CategoryReader();
                bool hasAccess = false;
                if ((existingPersona.Category != null) && (!String.IsNullOrEmpty(existingPersona.Category.Id)))
                {
                    hasAccess = reader.HasAccess(identity, existingPersona.Category);
                }

                if (hasAccess && (persona.Category != null) && (!String.IsNullOrEmpty(persona.Category.Id)))
                {
                    hasAccess = reader.HasAccess(identity, persona.Category);
                }

                if (!hasAccess)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UpdatePersonaInsufficientCategoryPermissions);
                }


                PersonaWriter writer = new PersonaWriter();
                writer.UpdatePersona(persona, identity, false);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes a specified persona
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="persona">required</param>
        public void DeletePersona(string sessionId, PersonaIdentity persona)
        {
            // Validate mandatory parameters
            ArgumentValidator.ValidateForNotNull("Persona", persona);
	        
            try
            {
                // Validate the session 
                ResourceIdentity identity = SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Write);

                // Validate access to the specified category
                PersonaReader personaReader = new PersonaReader();
                Persona existingPersona = personaReader.GetPersona(persona);

                CategoryReader reader = new CategoryReader();
                bool hasAccess = false;
                if ((existingPersona.Category != null) && (!String.IsNullOrEmpty(existingPersona.Category.Id)))
                {
                    hasAccess = reader.HasAccess(identity, existingPersona.Category);
                }

                if (!hasAccess)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeletePersonaInsufficientCategoryPermissions);
                }

                PersonaWriter writer = new PersonaWriter();
                writer.DeletePersona(persona);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets a collection of personas
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="category">optional</param>
        /// <returns>A PersonaCollection</returns>
        public PersonaCollection GetPersonas(string sessionId, CategoryIdentity category)
        {
            // Return object
            PersonaCollection collection = new PersonaCollection();

            try
            {
                // Verify the user or group has access to this category
                ValidateAccessToUser(sessionId, category);

                // Generate the SQL and convert to a collection
                PersonaReader reader = new PersonaReader();
                collection = reader.GetPersonas(category);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return collection;
        }

        /// <summary>
        /// Gets a collection of paginated personas
        /// This is done for large datasets
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="category">optional</param>
        /// <param name="pageIndex">The page to be retrieved</param>
        /// <param name="initialFetch">if this is the initial fetch</param>
        /// <returns>A PersonaCollection</returns>
        public PersonasResult GetPersonas2(string sessionId, CategoryIdentity category, int pageIndex, bool initialFetch)
        {
            // Return object
            PersonasResult result = new PersonasResult();

            try
            {
                // Verify the user or group has access to this category
                ValidateAccessToUser(sessionId, category);

                // Generate the SQL and convert to a collection
                PersonaReader reader = new PersonaReader();
                result = reader.GetPersonas(category, pageIndex, initialFetch);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return result;
        }

        /// <summary>
        /// Gets the identity of the specified persona
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="personaIdentity">A Persona Identity to check on</param>
        /// <returns>A PersonaIdentity</returns>
        public PersonaIdentity GetPersonaIdentity(string sessionId, PersonaIdentity personaIdentity)
        {
            // Return object
            PersonaIdentity returnPersonaIdentity = null;

            try
            {
                // Validate mandatory parameters
                ArgumentValidator.ValidateForNotNull("PersonaIdentity", personaIdentity);
                
                // Validate the session 
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                // Generate the SQL and convert to a collection
                PersonaReader reader = new PersonaReader();
                returnPersonaIdentity = reader.GetPersonaIdentity(personaIdentity);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);

            }

            return returnPersonaIdentity;
        }

        /// <summary>
        /// Updates the persona for all group members
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="groupResource">The group we are working with</param>
        /// <param name="persona">The persona to associate with this group's members</param>
        public void UpdateGroupMembersWithPersona(string sessionId, ResourceIdentity groupResource, PersonaIdentity persona)
        {
            // Validate mandatory parameters
            ArgumentValidator.ValidateForNotNull("Persona", persona);
            ArgumentValidator.ValidateForNotNull("groupResource", groupResource);

            try
            {
                // Validate the session 
                SessionValidator.Validate(ref sessionId, false, AclType.Global, PermissionType.Write);

                PersonaWriter writer = new PersonaWriter();
                writer.UpdateGroupMembersWithPersona(groupResource, persona);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Remove the persona for all group members
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="groupResource">required</param>
        public void RemoveGroupMembersPersona(string sessionId, ResourceIdentity groupResource)
        {
            // Validate mandatory parameters
            ArgumentValidator.ValidateForNotNull("groupResource", groupResource);

            try
            {
                // Validate the session 
                SessionValidator.Validate(ref sessionId, false, AclType.Global, PermissionType.Write);

                PersonaWriter writer = new PersonaWriter();
                writer.RemoveGroupMembersPersona(groupResource);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates the persona for the specified resource
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="resource">The resource we are working with</param>
        /// <param name="persona">The persona to associate with this resource</param>
        public void UpdateResourcePersona(string sessionId, ResourceIdentity resource, PersonaIdentity persona)
        {
            // Validate mandatory parameters
            ArgumentValidator.ValidateForNotNull("Persona", persona);
            ArgumentValidator.ValidateForNotNull("groupResource", resource);

            try
            {
                // Validate the session 
                ResourceIdentity userResource = SessionValidator.Validate(ref sessionId);
                if (!String.Equals(resource.Id, userResource.Id, StringComparison.OrdinalIgnoreCase))
                {
                    SessionValidator.Validate(ref sessionId, false, AclType.Global, PermissionType.Write);
                }

                PersonaWriter writer = new PersonaWriter();
                writer.UpdateResourcePersona(resource, persona);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the applicable persona for this resource or if its null the current user
        /// </summary>
        /// <exception cref="FaultException{KsException}">if there are errors in sending the query to the database.</exception>
        /// <exception cref="FaultException{DordalixException}">if there are errors in sending the query to the database.</exception>
        /// <param name="sessionId">required</param>
        /// <param name="resource">The resource we are working with</param>
        /// <returns>Persona associated with this resource or user</returns>
        public Persona GetPersonaForResource(string sessionId, ResourceIdentity resource)
        {
            // Return object
            Persona persona = null;

            try
            {
                // Get user identity from the database
                ResourceIdentity userResource = SessionValidator.Validate(ref sessionId);

                // Set the resource to the user if this is null/empty id
                if ((resource == null) || ((resource != null) && (String.IsNullOrEmpty(resource.Id))))
                {
                    resource = userResource;
                }

                // Get the persona
                PersonaReader writer = new PersonaReader();
                persona = writer.GetPersonaForResource(resource);
            }
            catch (Exception ex)
            {
                // Process the exception
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return persona;
        }
        #endregion IPersonaService Members

        #region Private Methods


        /// <summary>
        /// Validates that the user has access to the category before returning the results
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="category">The category we are requesting the resources for</param>
        private void ValidateAccessToUser(string sessionId, CategoryIdentity category)
        {
            // Validate mandatory parameters
            ArgumentValidator.ValidateForNotNull("category", category);

            // Validate the session 
            ResourceIdentity identity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

            // Check if user(or group for user) has access to the category passed in
            CategoryAccessor accessor = new CategoryAccessor();
            accessor.CheckCategoryAccess(category, identity);
        }

        #endregion Private Methods

    }
}
