/*
 * Serializes a list of virtual folder content entries under its own collection contract,
 * converting items through BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.VirtualFolders
{
    [CollectionDataContract(Name = "VirtualFolderContentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VirtualFolderContentCollection : BaseCollection<VirtualFolderContent, DalsaTix.Core.Model.VirtualFolders.VirtualFolderContent>
    { }
}
