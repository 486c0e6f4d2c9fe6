using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Represents the audit entry bulk details.
    /// </summary>
    [CollectionDataContract]
    public class AuditEntryBulkDataCollection : BaseCollection<AuditEntryBulkData>
    {
    }
}
