using System.Runtime.Serialization;
using DalsaTix.Common.Audit;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Summary description for AuditLevel.
    /// </summary>
    [DataContract]
    public class AuditLevel
    {
        /// <summary>
        ///  Gets or sets a value indicating whether the AuditEntryLevel to set.
        /// </summary>
        [DataMember]
        public AuditEntryLevel AuditEntryLevel
        {
            // Enum value paired with its display text in AuditLevelDescription.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the AuditLevelDescription to set.
        /// </summary>
        [DataMember]
        public string AuditLevelDescription
        {
            get;
            set;
        }
    }
}
