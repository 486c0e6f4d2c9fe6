using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Contains a collection of <see cref="LiveActivityResourceSequence" /> objects.
    /// </summary>
    [CollectionDataContract]
    public class LiveActivityResourceSequenceCollection : BaseCollection<LiveActivityResourceSequence>
    {
    }
}
