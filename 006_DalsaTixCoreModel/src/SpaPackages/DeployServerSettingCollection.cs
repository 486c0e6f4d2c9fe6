using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the collection of DeployServerSetting objects.
    /// </summary>
    [CollectionDataContract(Name = "DeployServerSettingCollection",
                             ItemName = "DeployServerSettingCollectionsEntry",
                             Namespace = StringConstants.SchemaNamespace)]
    public class DeployServerSettingCollection : BaseCollection<DeployServerSetting>
    {
        // This class defines the collection of deploy server setting objects.
    }
}
