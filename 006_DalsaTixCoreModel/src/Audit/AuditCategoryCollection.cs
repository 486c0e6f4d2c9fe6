using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Represents a collection of AuditCategory objects.
    /// </summary>
    [CollectionDataContract]
    public class AuditCategoryCollection : BaseCollection<AuditCategory>
    {
    }
}
