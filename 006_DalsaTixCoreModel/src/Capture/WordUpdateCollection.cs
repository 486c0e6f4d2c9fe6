/*
 * A data contract collection of WordUpdate items that adds nothing to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class WordUpdateCollection : BaseCollection<WordUpdate>
    {
    }
}
