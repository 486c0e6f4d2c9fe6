namespace Agility.Sdk.Model.VirtualFolders
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.VirtualFolders.VirtualFolderFieldValueCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "VirtualFolderFieldValueCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VirtualFolderFieldValueCollection : BaseCollection<Agility.Sdk.Model.VirtualFolders.VirtualFolderFieldValue, DalsaTix.Core.Model.VirtualFolders.VirtualFolderFieldValue>
    {
    }
}
