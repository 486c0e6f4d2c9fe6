using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Summary description for AuditCategorisations.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Categorisations", Justification = "Same name is required")]
    public class AuditCategorisations
    {
        /// <summary>
        /// Gets or sets a value indicating whether the AuditType to set.
        /// </summary>
        [DataMember]
        public AuditTypeCollection AuditType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the AuditCategory to set.
        /// </summary>
        [DataMember]
        public AuditCategoryCollection AuditCategory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the AuditLevel to set.
        /// </summary>
        [DataMember]
        public AuditLevelCollection AuditLevel { get; set; }
    }
}
