namespace Agility.Sdk.Model.Entities
{
    using DalsaTix.Core.Model.AgilityConstant.Constants;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines an SDK Model EntityDefinitionRelationship collection type.
    /// </summary>
    [CollectionDataContract(Name = "EntityDefinitionRelationshipCollection", Namespace = DataContractConstants.SDKDataContractNameSpace)]
    public class EntityDefinitionRelationshipCollection : BaseCollection<EntityDefinitionRelationship, Server.Core.Model.Entities.EntityDefinitionRelationship>
    {
    }
}
