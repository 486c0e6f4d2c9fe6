/*
 * Exposes persona operations as a service by relaying each call to a core persona service. Every
 * method follows the same path: it checks its reference arguments for null, opens a core channel
 * factory for the length of one call, converts the SDK model arguments to core model objects, and
 * calls the matching core operation. Where there is a result, it is converted back into an SDK
 * model object. Any exception raised along the way is handed to
 * ExceptionHandler.ProcessExceptionAsFault, and the exception it returns is thrown to the caller.
 * No state is kept between calls, so the methods can be called in any order.
 */
#region Namespaces

using System.ServiceModel.Activation;
using Agility.Sdk.Model.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using System;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using Agility.Sdk.Model.Personas;
using Agility.Sdk.Model.Resources;

#endregion

namespace Agility.Sdk.Services
{
    /// <summary>
    /// With the WCF compatibility mode set to Allowed, the service can be hosted whether or not the
    /// host turns on ASP.NET compatibility. It does not depend on it.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class PersonaService : DefaultSdkServiceBehavior, global::Agility.Sdk.Model.Interfaces.Services.IPersonaService
    {
        #region Functional Methods

        /// <summary>
        /// Sends a new persona to the core service. Nothing is returned, so the caller learns of
        /// failure only through the rethrown exception.
        /// </summary>
        public void AddPersona(string sessionId, Persona persona)
        {
            try
            {
                // The null check is inside the try block, so a null persona is also reported
                // through ExceptionHandler like any other failure.
                ArgumentValidator.ValidateForNotNull("Persona", persona);

                // A new factory is created for each call and disposed when the using block ends,
                // so a channel is never shared between calls or methods.
                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();
                    // The core service takes only core model types, so the SDK persona is
                    // converted before the call and is not sent itself.
                    global::DalsaTix.Core.Model.Personas.Persona persona1 = persona.ConvertToCoreModel();
                    personaService.AddPersona(sessionId, persona1);
                }
            }
            catch (Exception ex)
            {
                // The second argument is always true in this class. Every catch block rethrows
                // whatever ProcessExceptionAsFault returns rather than the original exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns null in two cases: when the converted identity has a null or empty Id, or when
        /// the core service finds nothing. Otherwise it returns a new SDK persona filled from the
        /// core result.
        /// </summary>
        public Persona GetPersona(string sessionId, PersonaIdentity personaIdentity)
        {
            Persona persona = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("PersonaIdentity", personaIdentity);

                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();
                    global::DalsaTix.Core.Model.Personas.PersonaIdentity personaIdentity1 = personaIdentity.ConvertToCoreModel();

                    // An identity with an empty Id never reaches the core service. For example, an
                    // identity whose Id is "" makes the method return null without opening a call
                    // to the core operation.
                    if(personaIdentity1 != null && !string.IsNullOrEmpty(personaIdentity1.Id))
                    {
                        global::DalsaTix.Core.Model.Personas.Persona persona1 = personaService.GetPersona(sessionId, personaIdentity1);

                        if (persona1 != null)
                        {
                            // A new SDK object is built and filled through ConvertFromCoreModel,
                            // so the caller never receives the core model instance.
                            persona = new Persona();
                            persona.ConvertFromCoreModel(persona1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // The variable stays null unless both the Id check and the core lookup succeed.
            return persona;
        }

        /// <summary>
        /// Works like AddPersona but calls the core update operation. The whole persona is
        /// converted and sent, not only the changed fields.
        /// </summary>
        public void UpdatePersona(string sessionId, Persona persona)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Persona", persona);

                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();
                    global::DalsaTix.Core.Model.Personas.Persona persona1 = persona.ConvertToCoreModel();
                    personaService.UpdatePersona(sessionId, persona1);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The parameter is a persona identity, not a full persona. Only the converted identity is
        /// passed to the core delete.
        /// </summary>
        public void DeletePersona(string sessionId, PersonaIdentity persona)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Persona", persona);

                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();
                    global::DalsaTix.Core.Model.Personas.PersonaIdentity personaIdentity = persona.ConvertToCoreModel();
                    personaService.DeletePersona(sessionId, personaIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The collection is created before the call, so the method returns an empty collection
        /// rather than null when the core service returns null.
        /// </summary>
        public PersonaCollection GetPersonas(string sessionId, CategoryIdentity category)
        {
            PersonaCollection personas = new PersonaCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("category", category);

                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();

                    global::DalsaTix.Core.Model.Categories.CategoryIdentity categoryIdentity = category.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Personas.PersonaCollection personasList = personaService.GetPersonas(sessionId, categoryIdentity);

                    // Results are copied into the SDK collection only when the core service
                    // returned a collection.
                    if (personasList != null)
                        personas.ConvertFromCoreModel(personasList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return personas;
        }

        /// <summary>
        /// Gets personas list on page basis.
        /// </summary>
        /// <param name="pageIndex">Page number for which personas list to be returned.</param>
        public PersonasResult GetPersonas2(string sessionId, CategoryIdentity category, int pageIndex, bool initialFetch)
        {
            // This check runs before the try block. A null category therefore throws straight to
            // the caller without passing through ExceptionHandler, unlike the checks in the other
            // methods.
            ArgumentValidator.ValidateForNotNull("category", category);
            PersonasResult personasResult = new PersonasResult();

            try
            {
                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();

                    global::DalsaTix.Core.Model.Categories.CategoryIdentity categoryIdentity = category.ConvertToCoreModel();
                    // pageIndex and initialFetch are passed through unchanged. This method does no
                    // range check on the page number, so any paging rules are left to the core
                    // service.
                    global::DalsaTix.Core.Model.Personas.PersonasResult personasCoreResult = personaService.GetPersonas2(sessionId, categoryIdentity, pageIndex, initialFetch);

                    if (personasCoreResult != null)
                        personasResult.ConvertFromCoreModel(personasCoreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return personasResult;
        }

        /// <summary>
        /// Both identities are converted and sent together. groupResource is checked first, so when
        /// both are null the reported argument is groupResource.
        /// </summary>
        public void UpdateGroupMembersWithPersona(string sessionId, ResourceIdentity groupResource, PersonaIdentity persona)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("groupResource", groupResource);
                ArgumentValidator.ValidateForNotNull("Persona", persona);

                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();

                    global::DalsaTix.Core.Model.Resources.ResourceIdentity groupResource1 = groupResource.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Personas.PersonaIdentity persona1 = persona.ConvertToCoreModel();

                    personaService.UpdateGroupMembersWithPersona(sessionId, groupResource1, persona1);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only the group resource. It is converted and passed to the core removal with no
        /// persona argument.
        /// </summary>
        public void RemoveGroupMembersPersona(string sessionId, ResourceIdentity groupResource)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("groupResource", groupResource);

                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();
                    global::DalsaTix.Core.Model.Resources.ResourceIdentity groupResource1 = groupResource.ConvertToCoreModel();
                    personaService.RemoveGroupMembersPersona(sessionId, groupResource1);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The persona is checked before the resource, so when both are null the failure names
        /// Persona.
        /// </summary>
        public void UpdateResourcePersona(string sessionId, ResourceIdentity resource, PersonaIdentity persona)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Persona", persona);
                ArgumentValidator.ValidateForNotNull("resource", resource);

                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();

                    global::DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity = resource.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Personas.PersonaIdentity persona1 = persona.ConvertToCoreModel();
                    personaService.UpdateResourcePersona(sessionId, resourceIdentity, persona1);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Calls the core GetPersonaForResource operation. Unlike GetPersona, it does not check the
        /// converted Id first. It returns null when the core service returns null.
        /// </summary>
        public Persona GetResourcePersona(string sessionId, ResourceIdentity resource)
        {
            Persona persona = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("resource", resource);

                using (CoreServiceChannelFactory<IPersonaService> pscf = CoreServicesCommunicator.CreateCorePersonaServiceChannelFactory())
                {
                    IPersonaService personaService = pscf.CreateChannel();
                    global::DalsaTix.Core.Model.Resources.ResourceIdentity resource1 = resource.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Personas.Persona persona1 = personaService.GetPersonaForResource(sessionId, resource1);

                    if (persona1 != null)
                    {
                        persona = new Persona();
                        persona.ConvertFromCoreModel(persona1);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return persona;
        }

        #endregion
    }
}
