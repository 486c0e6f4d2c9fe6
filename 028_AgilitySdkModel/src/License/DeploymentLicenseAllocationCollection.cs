namespace Agility.Sdk.Model.License
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A collection of deployment licenses.
    /// </summary>
    [CollectionDataContract(Name = "DeploymentLicenseAllocationCollection", Namespace = DataContracts.AgilitySDKNamespace)]
    public class DeploymentLicenseAllocationCollection : BaseCollection<DeploymentLicenseAllocation, DalsaTix.Core.Model.Licensing.DeploymentLicenseAllocation>
    {
    }
}
