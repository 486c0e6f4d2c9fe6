namespace Agility.Sdk.Model.Audit
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Audit.AuditTypeCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AuditTypeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuditTypeCollection : BaseCollection<Agility.Sdk.Model.Audit.AuditType, DalsaTix.Core.Model.Audit.AuditType>
    {
    }
}
