namespace Agility.Sdk.Model.License
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A collection of deployment licenses settings.
    /// </summary>
    [CollectionDataContract(Name = "DeploymentLicenseSettingsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentLicenseSettingsCollection : BaseCollection<DeploymentLicenseSettings, DalsaTix.Core.Model.Licensing.DeploymentLicenseSettings>
    {
    }
}
