namespace Agility.Sdk.Model.Audit
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Audit.AuditEntryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AuditEntry2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuditEntry2Collection : BaseCollection<Agility.Sdk.Model.Audit.AuditEntry, DalsaTix.Core.Model.Audit.AuditEntry>
    {
    }
}
