namespace Agility.Sdk.Model.SpaPackages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DeploymentServerIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentServerIdentityCollection : BaseCollection<Agility.Sdk.Model.SpaPackages.DeploymentServerIdentity, DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity>
    {
    }
}
