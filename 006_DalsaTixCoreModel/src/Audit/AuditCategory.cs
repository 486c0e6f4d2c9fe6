using System.Runtime.Serialization;
using DalsaTix.Common.Audit;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Summary description for AuditCategory.
    /// </summary>
    [DataContract]
    public class AuditCategory
    {
        /// <summary>
        /// Gets or sets a value indicating whether the AuditCategory to set.
        /// </summary>
        [DataMember]
        public AuditEntryCategory AuditCategoryType
        {
            // Enum value paired with its display text in AuditCategoryDescription.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the AuditCategoryDescription to set.
        /// </summary>
        [DataMember]
        public string AuditCategoryDescription
        {
            get;
            set;
        }
    }
}
