using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using IServerService = DalsaTix.Core.Model.Interfaces.Services.IServerService;
using IProcessService = DalsaTix.Core.Model.Interfaces.Services.IProcessService;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// The service runs when ASP.NET compatibility mode is enabled and when it is not, so no method
    /// may depend on HttpContext being present.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class EntityService : DefaultSdkServiceBehavior, IEntityService
    {
        #region GetEntityInstance

        /// <summary>
        /// Gets the SPPEntityInstance for the supplied identity
        /// </summary>
        /// <param name="sessionId">Unique session identifier</param>
        /// <param name="entityInstanceIdentity">Identity of the entity instance to load</param>
        /// <param name="performActions">Selects which server call is used to load the entity instance</param>
        /// <param name="language">Specific language to load, when null or empty then server default language is used.</param>
        /// <returns> An instance of SPPEntityInstance</returns>
        public EntityInstance GetEntityInstance(string sessionId, EntityInstanceIdentity entityInstanceIdentity, bool performActions, string language)
        {
            // This stays null when the core server returns no instance, so callers get null rather
            // than an empty object.
            EntityInstance entityInstance = null;

            try
            {
                // Validation sits inside the try block, so a missing argument reaches the client
                // as a fault like any other error.
                ArgumentValidator.ValidateForNotNull("entityInstanceIdentity", entityInstanceIdentity);
                // The identity must carry a non-empty Id. An identity object with a blank Id is
                // rejected before any channel is opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("entityInstanceId", entityInstanceIdentity.Id);


                // Disposing the factory at the end of the using block releases the channel it
                // created, so the channel must not be used after this block.
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {

                    IServerService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Entities.SPPEntityInstanceIdentity coreEntityInstanceIdentity = entityInstanceIdentity.ConvertToCoreModel();

                    // This placeholder is always replaced by the result of one of the two calls
                    // below.
                    DalsaTix.Core.Model.Entities.SPPEntityInstance coreEntityInstance = new DalsaTix.Core.Model.Entities.SPPEntityInstance();

                    if (!performActions)
                    {
                        // JSON endpoints get JSON-formatted data from the core server and all
                        // other endpoints get XML, so the payload matches what the client will
                        // deserialize.
                        DalsaTix.Core.Model.Enumerations.DataFormat format = DataFormat.XmlString;
                        if (WcfUtilities.IsJsonEndpoint())
                        {
                            format = DataFormat.JsonString;
                        }

                        // A null or empty language makes the server use its default language.
                        coreEntityInstance = channel.GetEntityInstance(sessionId, coreEntityInstanceIdentity, format, language);
                    }
                    else
                    {
                        coreEntityInstance = channel.GetEntityInstanceNotExecuteDASActions(sessionId, coreEntityInstanceIdentity);
                    }

                    
                    // Conversion is skipped for a null result, which leaves the method returning
                    // null.
                    if (coreEntityInstance != null)
                    {
                        entityInstance = new EntityInstance();
                        // The core instance is mapped into a fresh SDK object and not returned
                        // directly.
                        entityInstance.ConvertFromCoreModel(coreEntityInstance);
                    }

                }
            }
            catch (Exception exceptionDetails)
            {
                // The original exception is wrapped so WCF sends a fault to the client and does
                // not fault the channel with a raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }

            return entityInstance;
        }

        #endregion

        #region GetEntityInstanceUsingKeyFields

        /// <summary>
        /// Gets the Identity of an entityInstance using non entityInstance id fields as key fields
        /// </summary>
        /// <param name="sessionId">Unique session identifier</param>
        /// <param name="entityDefinitionIdentity"> An identity of the entity definition for which the entityInstance is queried for</param>
        /// <param name="keyFields">A <see cref="Agility.Sdk.Model.Entities.EntityInstanceFieldCollection" />that containes actually fields on which the entityInstancef is queried for</param>
        /// <returns>The identity of the entity instance found for the key fields</returns>

        public EntityInstanceIdentity GetEntityInstanceUsingKeyFields(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity, EntityInstanceFieldCollection keyFields)
        {
            // A new identity is created up front, so the caller always gets an object back. Its Id
            // holds whatever string the core server returned, which may be null or empty when
            // nothing matches.
            EntityInstanceIdentity entityInstanceIdentity = new EntityInstanceIdentity();

            try
            {
                // Both arguments are required, but an empty key field collection is still passed
                // on as an empty mapping.
                ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);
                ArgumentValidator.ValidateForNotNull("keyFields", keyFields);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity coreEntityDefinitionIdentity = entityDefinitionIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Entities.EntityFieldMappingCollection coreEntityFieldMappingCollection = new DalsaTix.Core.Model.Entities.EntityFieldMappingCollection();

                    // A collection of Bykeyfields to be constructed to pass it to the engine. 
                    if (keyFields != null)
                    {
                        foreach (EntityInstanceField field in keyFields)
                        {
                            // Each key field is converted one by one, in the caller's order, into
                            // the core mapping collection that the lookup uses.
                            coreEntityFieldMappingCollection.Add(field.ConvertToCoreModel());
                        }
                    }

                    // Only the Id string comes back from the core server. Other identity
                    // properties are left at their defaults.
                    string entityID = channel.GetEntityDefinitionSingleInstance(sessionId, coreEntityDefinitionIdentity, coreEntityFieldMappingCollection);
                    entityInstanceIdentity.Id = entityID;
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
            return entityInstanceIdentity;
        }

        #endregion

        #region GetEntityInstancesUsingKeyFields
        /// <summary>
        /// Gets the a summary collection SPPEntityInstanceSummaryCollection using keyfields.
        /// </summary>
        /// <param name="sessionId">Unique session identifier</param>
        /// <param name="entityDefinitionIdentity"> An identity of the entity definition for which the entityInstance is queried for</param>
        /// <param name="keyFields">A <see cref="Agility.Sdk.Model.Entities.EntityInstanceFieldCollection" />that containes actually fields on which the entityInstancef is queried for</param>
        /// <returns>A collection of SPPEntityInstancesummary <see cref="Agility.Sdk.Model.Entities.EntityInstanceSummaryCollection"/></returns>
        public EntityInstanceSummaryCollection GetEntityInstancesUsingKeyFields(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity, EntityInstanceFieldCollection keyFields)
        {
            // The result starts empty, so when the core server finds no matches the caller gets an
            // empty collection, not null.
            EntityInstanceSummaryCollection entityInstanceSummaryCollection = new EntityInstanceSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);
                ArgumentValidator.ValidateForNotNull("keyFields", keyFields);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity coreEntityDefinitionIdentity = entityDefinitionIdentity.ConvertToCoreModel();


                    DalsaTix.Core.Model.Entities.EntityFieldMappingCollection coreEntityFieldMappingCollection = new DalsaTix.Core.Model.Entities.EntityFieldMappingCollection();

                    // A collection of Bykeyfields to be constructed to pass it to the engine. 
                    if (keyFields != null)
                    {
                        foreach (EntityInstanceField field in keyFields)
                        {
                            coreEntityFieldMappingCollection.Add(field.ConvertToCoreModel());
                        }
                    }

                    // Unlike GetEntityInstanceUsingKeyFields, this asks for all instances that
                    // match the key fields and not just one Id.
                    DalsaTix.Core.Model.Entities.SPPEntityKeyFieldsSummaryCollection coreEntityKeyFieldsSummaryCollection = channel.GetEntityDefinitionMultipleInstances(sessionId, coreEntityDefinitionIdentity, coreEntityFieldMappingCollection);
                    entityInstanceSummaryCollection.ConvertFromCoreModel(coreEntityKeyFieldsSummaryCollection);
                }
            }

            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }

            return entityInstanceSummaryCollection;
        }

        #endregion

        #region SetEntityInstanceFields

        /// <summary>
        /// Sets all the values to a required fields of SPPEntityInstance including dynamic fields
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityInstance">Entity instance object identifier <see cref="Agility.Sdk.Model.Entities.EntityInstanceIdentity"/> whose fields need to be set</param>
        /// <param name="requiredFields">Required fields<see cref="Agility.Sdk.Model.Entities.EntityInstanceField"/> which needs to be set on the EntityInstanceIdentity </param>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void SetEntityInstanceFields(string sessionId, EntityInstanceIdentity entityInstance, EntityInstanceFieldCollection requiredFields)
        {
            // Fields sent here are written onto an existing instance, addressed only by its Id.
            // The rest of the identity is not sent.
            try
            {
                // The names passed to the validator appear in the fault message, so they are the
                // type names the client sees.
                ArgumentValidator.ValidateForNotNull("EntityInstanceIdentity", entityInstance);
                ArgumentValidator.ValidateForNotNull("EntityInstanceFieldCollection", requiredFields);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();

                    // convert the list of incAttributes to availbale model
                    DalsaTix.Core.Model.Entities.EntityFieldMappingCollection distributedCoreAttributes = new DalsaTix.Core.Model.Entities.EntityFieldMappingCollection();
                    if (requiredFields != null)
                    {
                        foreach (EntityInstanceField requiredField in requiredFields)
                        {
                            // Each field is converted in the order supplied. Duplicate fields are
                            // passed through as they are, and the core server decides how to
                            // handle them.
                            distributedCoreAttributes.Add(requiredField.ConvertToCoreModel());
                        }
                    }

                    // Only the Id string of the identity is sent. The identity is not converted to
                    // the core model here.
                    channel.SetEntityAtributes(sessionId, entityInstance.Id, distributedCoreAttributes);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
        }
        #endregion

        #region GetEntityInstanceFields

        /// <summary>
        /// Get all the values of a required fields of SPPEntityInstance including dynamic fields
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityInstance">Entity instance object identifier <see cref="Agility.Sdk.Model.Entities.EntityInstanceIdentity"/> whose fields need to be read</param>
        /// <param name="requiredFields">Required fields<see cref="Agility.Sdk.Model.Entities.EntityFieldIdentity"/> which to be returned from the EntityInstanceIdentity </param>
        public EntityInstanceFieldCollection GetEntityInstanceFields(string sessionId,
            EntityInstanceIdentity entityInstance, EntityFieldIdentityCollection requiredFields)
        {
            // The collection is created before the call, so an empty result still returns an empty
            // collection.
            EntityInstanceFieldCollection entityInstanceFields = new EntityInstanceFieldCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("EntityInstanceIdentity", entityInstance);
                ArgumentValidator.ValidateForNotNull("EntityFieldIdentityCollection", requiredFields);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();

                    // convert the list of incAttributes to availbale model
                    DalsaTix.Core.Model.Entities.EntityFieldIdentityCollection distributedCoreAttributes = new DalsaTix.Core.Model.Entities.EntityFieldIdentityCollection();
                    if (requiredFields != null)
                    {
                        foreach (EntityFieldIdentity requiredField in requiredFields)
                        {
                            // Only the requested field identities are sent, and the core server
                            // returns values for just those fields.
                            distributedCoreAttributes.Add(requiredField.ConvertToCoreModel());
                        }
                    }

                    // Like SetEntityInstanceFields, this addresses the instance by its Id string
                    // alone.
                    DalsaTix.Core.Model.Entities.EntityFieldMappingCollection coreEntityInstanceFields = channel.GetEntityAtributes(sessionId, entityInstance.Id, distributedCoreAttributes);
                    entityInstanceFields.ConvertFromCoreModel(coreEntityInstanceFields);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }

            return entityInstanceFields;
        }
        #endregion

        #region GetEntityDefinitionRelationships

        /// <summary>
        /// Gets the EntityRelationshipData for the Entity definition supplied
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityDefinitionIdentity">Entity definition object identifier <see cref="Agility.Sdk.Model.Entities.EntityDefinitionIdentity"/> for which the relationships are read</param>
        /// <returns>returns relationship data for an entity definition <see cref="Agility.Sdk.Model.Entities.EntityDefinitionRelationships"/></returns>
        public EntityDefinitionRelationships GetEntityDefinitionRelationships(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity)
        {
            // Relationship data comes from the process service, not the server service that every
            // other method in this class uses.
            EntityDefinitionRelationships relationship = new EntityDefinitionRelationships();
            try
            {
                ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

                // This factory is created for the core process service, so its channel exposes
                // IProcessService operations.
                using (CoreServiceChannelFactory<IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity entityDefinitionId = entityDefinitionIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Entities.EntityRelationshipData entityRelationData = channel.GetSPPEntityRelationshipData(sessionId, entityDefinitionId);
                    // The relationship object is created before the call, so callers always get a
                    // non-null result whenever no exception is thrown.
                    relationship.ConvertFromCoreModel(entityRelationData);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }

            return relationship;
        }
        #endregion

        #region DeleteEntityInstanceListItem

        ///<summary>
        /// Remove a mutiple item of an collection.
        ///</summary>
        /// <param name="sessionId">Unique session identifier.</param>
        /// <param name="entityInstanceIdentity">Identifier for the entity instance identifier.</param>
        /// <param name="entityListIdentity">Identifier for the list element.</param>
        /// <param name="entityListItemAttributes">Attributes having 1 level depth.</param>
        public void DeleteEntityInstanceListItem(string sessionId, EntityInstanceIdentity entityInstanceIdentity, EntityListIdentity entityListIdentity, EntityListItemAttributeCollection entityListItemAttributes)
        {
            // Removes list items from one list on one instance. The items are picked out by the
            // attribute values supplied.
            try
            {
                ArgumentValidator.ValidateForNotNull("EntityInstanceIdentity", entityInstanceIdentity);
                ArgumentValidator.ValidateForNotNull("EntityListIdentity", entityListIdentity);
                // All three arguments are required. An empty attribute collection is still sent to
                // the core server.
                ArgumentValidator.ValidateForNotNull("EntityListItemAttributes", entityListItemAttributes);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Entities.EntityListIdentity coreEntityListIdentity = entityListIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Entities.EntityListItemAttributeCollection coreEntityListItemAttributes = new DalsaTix.Core.Model.Entities.EntityListItemAttributeCollection();
                    if (entityListItemAttributes != null)
                    {
                        foreach (EntityListItemAttribute listItemAttr in entityListItemAttributes)
                        {
                            // Attributes are converted one by one into the core collection,
                            // keeping the caller's order.
                            coreEntityListItemAttributes.Add(listItemAttr.ConvertToCoreModel());
                        }
                    }

                    // The data format follows the endpoint type, as it does in the other write and
                    // read calls that pass a format.
                    DalsaTix.Core.Model.Enumerations.DataFormat format = DataFormat.XmlString;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.JsonString;
                    }

                    // The instance is addressed by its Id string. The list identity and the
                    // attributes are sent in core model form.
                    channel.DeleteEntityListItem(sessionId, entityInstanceIdentity.Id, coreEntityListIdentity, coreEntityListItemAttributes, format);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
        }

        #endregion


        #region AddEntityDefinition

        /// <summary>
        /// Adds a Entity definition based on the values supplied in the Entity.
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityDefinition">An EntityDefinition object <see cref="Agility.Sdk.Model.Entities.EntityDefinition"/> which needs to be added in the system.</param>
        /// <returns>An EntityDefinitionIdentity object <see cref="Agility.Sdk.Model.Entities.EntityDefinitionIdentity"/> as an output when the entity definition is added in the system.</returns>
        public EntityDefinitionIdentity AddEntityDefinition(string sessionId, EntityDefinition entityDefinition)
        {
            // The identity object is always returned, filled from what the core server reports
            // after the add.
            EntityDefinitionIdentity entityDefinitionIdentity = new EntityDefinitionIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);

                // A definition must bring its own identity with a non-empty EntityDefinitionId. An
                // empty Id is rejected before any server call.
                ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinition.EntityDefinitionIdentity);

                ArgumentValidator.ValidateStringForNotNullOrEmpty("EntityDefinitionId", entityDefinition.EntityDefinitionIdentity.EntityDefinitionId);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Enumerations.DataFormat format = DataFormat.XmlString;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.JsonString;
                    }

                    DalsaTix.Core.Model.Entities.SPPEntityDefinition coreEntityDefinition = entityDefinition.ConvertToCoreModel();
                    // Automatic population is switched off on the identity, so the server uses the
                    // supplied EntityDefinitionId as it is.
                    coreEntityDefinition.Identity.AutomaticallyPopulate = false;

                    // The returned identity is the server's view after the add and may differ from
                    // the one sent.
                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity coreEntityDefinitionIdentity = channel.AddEntityDefinition(sessionId, coreEntityDefinition, format);
                    entityDefinitionIdentity.ConvertFromCoreModel(coreEntityDefinitionIdentity);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
            return entityDefinitionIdentity;
        }

        #endregion

        #region UpdateEntityDefinition

        /// <summary>
        /// Updates a Entity definition in the system based on the values supplied and the Overwrite flag.
        /// </summary>        
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityDefinition">An SPPEntityDefinition object <see cref="Agility.Sdk.Model.Entities.EntityDefinition"/> which needs to be supplied as an input to update.</param>
        /// <param name="overwrite">A boolean flag based on which the entity definition needs to be overwritten.</param>
        public void UpdateEntityDefinition(string sessionId, EntityDefinition entityDefinition, bool overwrite)
        {
            // Only the definition object is checked for null here. Its identity is not validated,
            // unlike in AddEntityDefinition.
            try
            {
                ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Entities.SPPEntityDefinition coreEntityDefinition = entityDefinition.ConvertToCoreModel();
                    // The overwrite flag is passed through from the caller. The fourth argument is
                    // always false from this service.
                    channel.UpdateEntityDefinition(sessionId, coreEntityDefinition, overwrite, false);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
        }
        #endregion

        #region GetEntityDefinition

        /// <summary>
        /// Gets a Entity definition based on the values supplied
        /// </summary>        
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityDefinitionIdentity">An Entity Defintion Identity <see cref="Agility.Sdk.Model.Entities.EntityDefinitionIdentity"/> to be supplied as an input.</param>
        /// <param name="language">Specific language to load, when null or empty then server default language is used.</param>
        /// <returns>An EntityDefinition object <see cref="Agility.Sdk.Model.Entities.EntityDefinition"/> as an output.</returns>
        public EntityDefinition GetEntityDefinition(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity, string language)
        {
            // The definition is created up front and filled from the core result, so callers never
            // get null back when no exception is thrown.
            EntityDefinition entityDefinition = new EntityDefinition();
            try
            {
                ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Enumerations.DataFormat format = DataFormat.XmlString;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.JsonString;
                    }

                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity coreEntityDefinitionIdentity = entityDefinitionIdentity.ConvertToCoreModel();

                    // A null or empty language makes the server use its default language.
                    DalsaTix.Core.Model.Entities.SPPEntityDefinition coreEntityDefinition = channel.GetEntityDefinition(sessionId, coreEntityDefinitionIdentity, format, language);
                    entityDefinition.ConvertFromCoreModel(coreEntityDefinition);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }

            return entityDefinition;
        }
        #endregion

        #region GetEntityDefinitions
        /// <summary>
        ///  Gets Entity definitions filtered by the optional entity filter.
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityFilter">An optional Entity Filter <see cref="Agility.Sdk.Model.Entities.EntityFilter"/> object which is used for filtering entity defintions.</param>
        /// <returns>An EntityDefinitionIdentityCollection <see cref="Agility.Sdk.Model.Entities.EntityDefinitionIdentityCollection"/> object as an output.</returns>
        public EntityDefinitionIdentityCollection GetEntityDefinitions(string sessionId, EntityFilter entityFilter)
        {
            // No argument is validated, because the filter is optional.
            EntityDefinitionIdentityCollection entityDefinitions = new EntityDefinitionIdentityCollection();
            try
            {
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();
                    // A null filter is passed to the core server as null, so the server decides
                    // what an unfiltered request returns.
                    DalsaTix.Core.Model.Entities.EntityFilter coreEntityFilter = null;
                    if (entityFilter != null)
                    {
                        coreEntityFilter = entityFilter.ConvertToCoreModel();
                    }
                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentityCollection coreEntityDefinitionIdentityCollection = channel.GetEntityDefinitions(sessionId, coreEntityFilter);
                    entityDefinitions.ConvertFromCoreModel(coreEntityDefinitionIdentityCollection);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
            return entityDefinitions;
        }
        #endregion

        #region GetEntityDefinitionsList
        /// <summary>
        /// Gets Entity definitions for the identity list supplied as input.
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityDefinitionsIdentities">An Entity Defintion Identity Collection <see cref="Agility.Sdk.Model.Entities.EntityDefinitionIdentityCollection"/> object which needs to be supplied as an input.</param>
        /// <returns>An EntityDefinitionCollection <see cref="Agility.Sdk.Model.Entities.EntityDefinitionCollection"/> object as an output.</returns>
        public EntityDefinitionCollection GetEntityDefinitionsList(string sessionId, EntityDefinitionIdentityCollection entityDefinitionsIdentities)
        {
            // A null identity collection is not rejected. It is sent as an empty core collection.
            EntityDefinitionCollection entityDefinitions = new EntityDefinitionCollection();
            try
            {
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentityCollection coreEntityDefinitionIdentities = new DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentityCollection();
                    if (entityDefinitionsIdentities != null)
                    {
                        // Identities are converted in the order supplied. Duplicates are passed
                        // through as they are.
                        foreach (Agility.Sdk.Model.Entities.EntityDefinitionIdentity entityDefinitionIdentity in entityDefinitionsIdentities)
                        {
                            DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity coreEntityDefinitionIdentity = entityDefinitionIdentity.ConvertToCoreModel();
                            coreEntityDefinitionIdentities.Add(coreEntityDefinitionIdentity);
                        }
                    }

                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionCollection coreEntityDefinitions = channel.GetEntityDefinitionsList(sessionId, coreEntityDefinitionIdentities);
                    entityDefinitions.ConvertFromCoreModel(coreEntityDefinitions);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
            return entityDefinitions;
        }
        #endregion

        #region DeleteEntityDefinition
        /// <summary>
        /// Deletes the Entity definition for the supplied identity.
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityDefinitionIdentity">An Entity Defintion Identity <see cref="Agility.Sdk.Model.Entities.EntityDefinitionIdentity"/> which needs to be supplied as an input.</param>
        /// <returns>Boolean - True when succcessfully deleted the entity.</returns>
        public bool DeleteEntityDefinition(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity)
        {
            // This stays false unless the core call completes and reports success. An exception is
            // thrown as a fault, not returned as false.
            bool isSuccess = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity coreEntityDefinitionIdentity = entityDefinitionIdentity.ConvertToCoreModel();
                    // The result is whatever the core server reports for the delete.
                    isSuccess = channel.DeleteEntityDefinition(sessionId, coreEntityDefinitionIdentity);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
            return isSuccess;
        }
        #endregion

        #region AddEntityInstance
        /// <summary>
        /// Add an EntityInstance based on the values supplied.
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityInstance">An EntityInstance object <see cref="Agility.Sdk.Model.Entities.EntityInstance"/> which needs to be added to the system as an input.</param>
        /// <returns>An EntityInstance object <see cref="Agility.Sdk.Model.Entities.EntityInstance"/> response added to the system.</returns>

        public EntityInstance AddEntityInstance(string sessionId, EntityInstance entityInstance)
        {
            // The caller's object is filled from the server's response and then returned, so
            // server-assigned values such as the Id overwrite the values that were sent.
            try
            {
                ArgumentValidator.ValidateForNotNull("entityInstance", entityInstance);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Enumerations.DataFormat format = DataFormat.XmlString;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.JsonString;
                    }

                    DalsaTix.Core.Model.Entities.SPPEntityInstance coreEntityInstance = entityInstance.ConvertToCoreModel();
                    // The core instance variable is reused to hold the server's returned copy.
                    coreEntityInstance = channel.AddEntityInstance(sessionId, coreEntityInstance, format);
                    // This writes into the same object the caller passed in, not into a new one.
                    entityInstance.ConvertFromCoreModel(coreEntityInstance);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
            return entityInstance;
        }
        #endregion

        #region AddEntityInstance2

        /// <summary>
        /// AddEntityInstance2
        /// <para>Add an EntityInstance.The entityattributes supplied as key valur pair.An optional language specified to override Authority language that is taken from the SessionId used to store the value in the backend</para>
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityDefinitionIdentity">Entity Definition Id <see cref="Agility.Sdk.Model.Entities.EntityDefinitionIdentity"/> which needs to be added to the system as an input.</param>
        /// <param name="entityInstanceFields">Entity Attributes supplied as key-value pair which needs to be added to the system as an input.</param>
        /// <param name="language">Short Language Code - Set this if need to override the Authority language that is taken from the SessionId used</param>
        /// <returns>Id of the entity <see cref="Agility.Sdk.Model.Entities.EntityInstanceIdentity"/> as an output the system that was added for the entity Definition Id</returns>

        public EntityInstanceIdentity AddEntityInstance2(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity, EntityInstanceFieldCollection entityInstanceFields, string language)
        {
            // This stays null when the core server returns no identity.
            EntityInstanceIdentity entityInstanceId = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);
                // The fields are required, but an empty collection is still sent.
                ArgumentValidator.ValidateForNotNull("entityAttributes", entityInstanceFields);


                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Enumerations.DataFormat format = DataFormat.XmlString;

                    DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity coreEntityDefinitionIdentity = entityDefinitionIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Entities.EntityFieldMappingCollection coreEntityInstanceFields = new DalsaTix.Core.Model.Entities.EntityFieldMappingCollection();
                    // The field collection is converted into the core mapping collection, which is
                    // filled in place.
                    entityInstanceFields.ConvertCollectionToCoreModel(coreEntityInstanceFields);

                    // The language overrides the session's language when set, as the summary says,
                    // and is passed through unchanged.
                    DalsaTix.Core.Model.Entities.SPPEntityInstanceIdentity coreEntityInstanceId = channel.AddEntityInstance2(sessionId, coreEntityDefinitionIdentity, coreEntityInstanceFields, format, language);

                    if (coreEntityInstanceId != null)
                    {
                        entityInstanceId = new EntityInstanceIdentity();
                        entityInstanceId.ConvertFromCoreModel(coreEntityInstanceId);
                    }
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }

            return entityInstanceId;
        }


        #endregion

        #region GetEntityInstances
        /// <summary>
        /// Gets the collection of entity instances based on the values specified in the filter.
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityInstanceFilter">Used an an optional filter <see cref="Agility.Sdk.Model.Entities.EntityInstanceFilter"/> when retrieving entity instances.</param>
        /// <returns>A EntityInstanceCollection object <see cref="Agility.Sdk.Model.Entities.EntityInstanceCollection"/> as an output which matches the enitty instance filter specified as input.</returns>
        public EntityInstanceCollection GetEntityInstances(string sessionId, EntityInstanceFilter entityInstanceFilter)
        {
            // The result collection starts empty. An empty or null core result still gives back a
            // collection object.
            EntityInstanceCollection entityInstances = new EntityInstanceCollection();
            try
            {
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();
                    // A null filter is sent to the core server as null, so the core server decides
                    // what an unfiltered query returns.
                    DalsaTix.Core.Model.Entities.SPPEntityInstancesIdentity coreEntityInstancesIdentity = null;
                    if (entityInstanceFilter != null)
                    {
                        coreEntityInstancesIdentity = entityInstanceFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Enumerations.DataFormat format = DataFormat.XmlString;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.JsonString;
                    }

                    DalsaTix.Core.Model.Entities.SPPEntityInstanceCollection coreEntityInstanceCollection = channel.GetEntityInstances(sessionId, coreEntityInstancesIdentity, format);
                    entityInstances.ConvertFromCoreModel(coreEntityInstanceCollection);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
            return entityInstances;
        }
        #endregion

        #region DeleteEntityInstance
        /// <summary>
        /// Deletes the Entity instance for the supplied identity.
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityInstanceIdentity">An EntityInstance identity object <see cref="Agility.Sdk.Model.Entities.EntityInstanceIdentity"/> which needs to be specified as an input.</param>
        public void DeleteEntityInstance(string sessionId, EntityInstanceIdentity entityInstanceIdentity)
        {
            try
            {
                // Only the identity object is checked for null. Its Id is not checked here, so an
                // empty Id goes to the core server.
                ArgumentValidator.ValidateForNotNull("entityInstanceIdentity", entityInstanceIdentity);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Entities.SPPEntityInstanceIdentity coreEntityInstanceIdentity = entityInstanceIdentity.ConvertToCoreModel();
                    channel.DeleteEntityInstance(sessionId, coreEntityInstanceIdentity);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
        }
        #endregion

        #region UpdateEntityInstance
        /// <summary>
        /// Update an EntityInstance based on the values supplied and the overwrite flag.
        /// </summary>
        /// <param name="sessionId">Used to identify a session</param>
        /// <param name="entityInstance">An EntityInstance object <see cref="Agility.Sdk.Model.Entities.EntityInstance"/> which needs to be updated to the system as an input.</param>
        /// <param name="overwrite">A boolean flag based on which the entity instance needs to be updated.</param>
        public void UpdateEntityInstance(string sessionId, EntityInstance entityInstance, bool overwrite)
        {
            // Only the instance object is checked for null. Its identity and fields are not
            // validated here.
            try
            {
                ArgumentValidator.ValidateForNotNull("entityInstance", entityInstance);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {


                    IServerService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Enumerations.DataFormat format = DataFormat.XmlString;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.JsonString;
                    }

                    DalsaTix.Core.Model.Entities.SPPEntityInstance coreEntityInstance = entityInstance.ConvertToCoreModel();
                    // The overwrite flag is passed through unchanged. Nothing is returned, so the
                    // caller's object does not reflect changes the server makes.
                    channel.UpdateEntityInstance(sessionId, coreEntityInstance, overwrite, format);
                }
            }
            catch (Exception exceptionDetails)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exceptionDetails, true);
            }
        }
        #endregion
    }
}
