namespace Agility.Sdk.Model.Entities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Entities.EntityListItemAttributeCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "EntityListItemAttributeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityListItemAttributeCollection : BaseCollection<Agility.Sdk.Model.Entities.EntityListItemAttribute, DalsaTix.Core.Model.Entities.EntityListItemAttribute>
    {
    }
}
