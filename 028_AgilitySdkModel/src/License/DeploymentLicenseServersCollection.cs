namespace Agility.Sdk.Model.License
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A collection of deployment license servers.
    /// </summary>
    [CollectionDataContract(Name = "DeploymentLicenseServersCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentLicenseServersCollection : BaseCollection<DeploymentLicenseServers, DalsaTix.Core.Model.Licensing.DeploymentLicenseServers>
    {
    }
}
