namespace Agility.Sdk.Model.Tenants
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tenants.AdditionalDeploymentCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AdditionalDeploymentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AdditionalDeploymentCollection : BaseCollection<Agility.Sdk.Model.Tenants.AdditionalDeployment, DalsaTix.Core.Model.Tenants.AdditionalDeployment>
    {
    }
}
