using System.Runtime.Serialization;
using DalsaTix.Common.Audit;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Summary description for AuditType.
    /// </summary>
    [DataContract]
    public class AuditType
    {
        /// <summary>
        /// Gets or sets a value indicating whether the AuditEntry Type to set.
        /// </summary>
        [DataMember]
        public AuditEntryType AuditEntryType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the AuditDescription to set.
        /// </summary>
        [DataMember]
        public string AuditDescription { get; set; }
    }
}
