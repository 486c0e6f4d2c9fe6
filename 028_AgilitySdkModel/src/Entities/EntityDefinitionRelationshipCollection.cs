namespace Agility.Sdk.Model.Entities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines an SDK Model EntityDefinitionRelationship collection type.
    /// </summary>
    [CollectionDataContract(Name = "EntityDefinitionRelationshipCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityDefinitionRelationshipCollection : BaseCollection<EntityDefinitionRelationship, DalsaTix.Core.Model.Entities.EntityDefinitionRelationship>
    {
    }
}
