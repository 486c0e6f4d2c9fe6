/*
 * Serializable collection of RuntimeBusinessEvent items with no added members.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [CollectionDataContract]
    public class RuntimeBusinessEventCollection : BaseCollection<RuntimeBusinessEvent>
    {

    }
}
