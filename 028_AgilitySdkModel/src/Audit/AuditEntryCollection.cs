namespace Agility.Sdk.Model.Audit
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Audit.AuditEntryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AuditEntryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuditEntryCollection : BaseCollection<Agility.Sdk.Model.Audit.AuditEntry, DalsaTix.Core.Model.Audit.AuditEntry>
    {
    }
}
