namespace Agility.Sdk.Model.SpaPackages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.DeployServerSettingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DeployServerSettingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeployServerSettingCollection : BaseCollection<Agility.Sdk.Model.SpaPackages.DeployServerSetting, DalsaTix.Core.Model.SpaPackages.DeployServerSetting>
    {
    }
}
