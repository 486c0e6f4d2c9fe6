namespace Agility.Sdk.Model.Tenants
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tenants.AdditionalEnvironmentStatusCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AdditionalEnvironmentStatusCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AdditionalEnvironmentStatusCollection : BaseCollection<Agility.Sdk.Model.Tenants.AdditionalEnvironmentStatus, DalsaTix.Core.Model.Tenants.AdditionalEnvironmentStatus>
    {
    }
}
