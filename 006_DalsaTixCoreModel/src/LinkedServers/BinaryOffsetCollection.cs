using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.LinkedServers
{
    /// <summary>
    /// Collection class of Binary Offset Object.
    /// These objects contain binary ids with their offsets and mime types.
    /// </summary>
    [CollectionDataContractAttribute]
    public class BinaryOffsetCollection : BaseCollection<BinaryOffset>
    {
    }
}
