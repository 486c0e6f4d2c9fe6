namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;

    using Agility.Sdk.Model.Entities;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Entity Service allows SDK clients to accomplish entity related tasks.
    /// The service exposes all required contracts for entity management.
    /// </summary>
    [ServiceContract(Name = "IEntityService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IEntityService
    {
        /// <summary>
        /// Gets data for an entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstanceIdentity">The entity instance identity.</param>
        /// <param name="performActions">if set to <c>true</c> [perform actions].</param>
        /// <param name="language">The language.</param>
        /// <returns>Entity instance with data</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityInstance GetEntityInstance(
            string sessionId, 
            EntityInstanceIdentity entityInstanceIdentity,
            bool performActions,
            string language);

        /// <summary>
        /// Gets an entity instance identity using key fields and values.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <param name="keyFields">The key fields.</param>
        /// <returns>Entity Instance Identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityInstanceIdentity GetEntityInstanceUsingKeyFields(
            string sessionId,
            EntityDefinitionIdentity entityDefinitionIdentity,
            EntityInstanceFieldCollection keyFields);

        /// <summary>
        /// Gets a collection of entity instance identities using a collection of flexible 
        /// fields that are used as keys to query the database.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <param name="keyFields">The key fields.</param>
        /// <returns>List of entity instances</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityInstanceSummaryCollection GetEntityInstancesUsingKeyFields(
            string sessionId,
            EntityDefinitionIdentity entityDefinitionIdentity,
            EntityInstanceFieldCollection keyFields);

        /// <summary>
        /// Sets the entity instance fields.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstance">The entity instance.</param>
        /// <param name="requiredFields">The required fields.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetEntityInstanceFields(string sessionId, EntityInstanceIdentity entityInstance, EntityInstanceFieldCollection requiredFields);
      
        /// <summary>
        /// Gets the entity instance fields.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstance">The entity instance.</param>
        /// <param name="requiredFields">The required fields.</param>
        /// <returns>A list of populated fields</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityInstanceFieldCollection GetEntityInstanceFields(
            string sessionId, 
            EntityInstanceIdentity entityInstance,
            EntityFieldIdentityCollection requiredFields);

        /// <summary>
        /// Gets the entity definition relationships.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <returns>List of relationships</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityDefinitionRelationships GetEntityDefinitionRelationships(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity);

        /// <summary>
        /// Deletes the entity instance list item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstanceIdentity">The entity instance identity.</param>
        /// <param name="entityListIdentity">The entity list identity.</param>
        /// <param name="entityListItemAttributes">The entity list item attributes.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteEntityInstanceListItem(string sessionId, 
            EntityInstanceIdentity entityInstanceIdentity, 
            EntityListIdentity entityListIdentity, 
            EntityListItemAttributeCollection entityListItemAttributes);

        /// <summary>
        /// Adds the entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinition">The entity definition.</param>
        /// <returns>Entity definition identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityDefinitionIdentity AddEntityDefinition(string sessionId, EntityDefinition entityDefinition);

        /// <summary>
        /// Updates the entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinition">The entity definition.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateEntityDefinition(string sessionId, EntityDefinition entityDefinition, bool overwrite);

        /// <summary>
        /// Gets the entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <param name="language">The language.</param>
        /// <returns>Entity definition</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityDefinition GetEntityDefinition(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity, string language);

        /// <summary>
        /// The delete entity definition.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="entityDefinitionIdentity">
        /// The entity definition identity.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DeleteEntityDefinition(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity);

        /// <summary>
        /// Adds the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <param name="entityInstanceFields">The entity instance fields.</param>
        /// <param name="language">The language.</param>
        /// <returns>Entity Instance Identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityInstanceIdentity AddEntityInstance2(
            string sessionId, 
            EntityDefinitionIdentity entityDefinitionIdentity, 
            EntityInstanceFieldCollection entityInstanceFields,
            string language);

        /// <summary>
        /// Adds the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstance">The entity instance.</param>
        /// <returns>Entity With Instance Data</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityInstance AddEntityInstance(string sessionId, EntityInstance entityInstance);

        /// <summary>
        /// This will return a list of entity instances.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstanceFilter">The entity instance filter.</param>
        /// <returns>List of Entity Instances</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityInstanceCollection GetEntityInstances(string sessionId, EntityInstanceFilter entityInstanceFilter);

        /// <summary>
        /// Deletes the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstanceIdentity">The entity instance identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteEntityInstance(string sessionId, EntityInstanceIdentity entityInstanceIdentity);

        /// <summary>
        /// Updates the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstance">The entity instance.</param>
        /// <param name="overwrite">Whether to overwrite</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateEntityInstance(string sessionId, EntityInstance entityInstance, bool overwrite);

        /// <summary>
        /// Gets flexible entity definitions.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityFilter">The entity filter.</param>
        /// <returns>Entity Definition Identities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityDefinitionIdentityCollection GetEntityDefinitions(string sessionId, EntityFilter entityFilter);

        /// <summary>
        /// Gets the entity definitions list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionsIdentities">The entity definitions identities.</param>
        /// <returns>A list of entity definitions</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityDefinitionCollection GetEntityDefinitionsList(string sessionId, EntityDefinitionIdentityCollection entityDefinitionsIdentities);
    }
}
