namespace Agility.Sdk.Model.Entities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Entities.EntityFieldIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "EntityFieldIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityFieldIdentityCollection : BaseCollection<Agility.Sdk.Model.Entities.EntityFieldIdentity, DalsaTix.Core.Model.Entities.EntityFieldIdentity>
    {
    }
}
