using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Represents a collection of AuditLevel objects.
    /// </summary>
    [CollectionDataContract]
    public class AuditLevelCollection : BaseCollection<AuditLevel>
    {
    }
}
