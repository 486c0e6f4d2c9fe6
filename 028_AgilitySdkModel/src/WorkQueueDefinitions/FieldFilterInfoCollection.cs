namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.FieldFilterInfoCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FieldFilterInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldFilterInfoCollection : BaseCollection<Agility.Sdk.Model.VirtualFolders.FieldFilterInfo, DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo>
    {
    }
}
