namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CrmBusinessUnitCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CrmBusinessUnitCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CrmBusinessUnitCollection : BaseCollection<Agility.Sdk.Model.Integration.CrmBusinessUnit, DalsaTix.Core.Model.Integration.CrmBusinessUnit>
    {
    }
}
