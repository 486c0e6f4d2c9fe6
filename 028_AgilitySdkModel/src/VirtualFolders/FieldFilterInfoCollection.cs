using System.Runtime.Serialization;

namespace Agility.Sdk.Model.VirtualFolders
{
    /// <summary>
    /// Serialized list of field filters; element conversion is left to BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "FieldFilterInfoCollection", Namespace = Constants.SdkNamespace)]
    public class FieldFilterInfoCollection : BaseCollection<FieldFilterInfo, Server.Core.Model.VirtualFolders.FieldFilterInfo>
    { }
}
