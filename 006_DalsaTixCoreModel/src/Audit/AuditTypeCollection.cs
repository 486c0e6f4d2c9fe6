using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Represents a collection of AuditType objects.
    /// </summary>
    [CollectionDataContract]
    public class AuditTypeCollection : BaseCollection<AuditType>
    {
    }
}
