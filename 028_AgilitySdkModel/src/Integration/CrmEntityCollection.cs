namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CrmEntityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CrmEntityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CrmEntityCollection : BaseCollection<Agility.Sdk.Model.Integration.CrmEntity, DalsaTix.Core.Model.Integration.CrmEntity>
    {
    }
}
