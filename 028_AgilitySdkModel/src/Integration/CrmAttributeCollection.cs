namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CrmAttributeCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CrmAttributeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CrmAttributeCollection : BaseCollection<Agility.Sdk.Model.Integration.CrmAttribute, DalsaTix.Core.Model.Integration.CrmAttribute>
    {
    }
}
