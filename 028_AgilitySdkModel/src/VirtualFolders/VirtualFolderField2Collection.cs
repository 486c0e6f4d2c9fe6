namespace Agility.Sdk.Model.VirtualFolders
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.VirtualFolders.VirtualFolderField2Collection"/>.
    /// </summary>
    [CollectionDataContract(Name = "VirtualFolderField2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VirtualFolderField2Collection : BaseCollection<Agility.Sdk.Model.VirtualFolders.VirtualFolderField2, DalsaTix.Core.Model.VirtualFolders.VirtualFolderField2>
    {
    }
}
