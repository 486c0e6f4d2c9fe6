using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Class defining LiveNodeResource collection
    /// </summary>
    [CollectionDataContract]
    public class LiveNodeResourceSequenceCollection : BaseCollection<LiveNodeResourceSequence>
    {
    }
}
