/*
 * Serializable collection of CLR component methods with no members beyond its base class.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Component
{
    [CollectionDataContract]
    public class ClrComponentMethodCollection : BaseCollection<ClrComponentMethod>
    {
    }
}
