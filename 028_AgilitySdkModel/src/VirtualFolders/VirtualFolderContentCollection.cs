using System.Runtime.Serialization;

namespace Agility.Sdk.Model.VirtualFolders
{
    [CollectionDataContract(Name = "VirtualFolderContentCollection", Namespace = Constants.SdkNamespace)]
    public class VirtualFolderContentCollection : BaseCollection<VirtualFolderContent, Server.Core.Model.VirtualFolders.VirtualFolderContent>
    { }
}
