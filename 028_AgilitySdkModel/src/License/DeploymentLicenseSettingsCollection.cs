namespace Agility.Sdk.Model.License
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A collection of deployment licenses settings.
    /// </summary>
    [CollectionDataContract(Name = "DeploymentLicenseSettingsCollection", Namespace = DataContracts.AgilitySDKNamespace)]
    public class DeploymentLicenseSettingsCollection : BaseCollection<DeploymentLicenseSettings, DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings>
    {
    }
}
