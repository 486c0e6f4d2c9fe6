/*
 * Typed collection of RuntimeDocument items, marked as a data contract collection for
 * serialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class RuntimeDocumentCollection : BaseCollection<RuntimeDocument>
    {
        public RuntimeDocumentCollection()
            : base()
        {
        }
    }
}
