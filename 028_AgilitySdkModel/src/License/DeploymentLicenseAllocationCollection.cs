namespace Agility.Sdk.Model.License
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A collection of deployment licenses.
    /// </summary>
    [CollectionDataContract(Name = "DeploymentLicenseAllocationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentLicenseAllocationCollection : BaseCollection<DeploymentLicenseAllocation, DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocation>
    {
    }
}
