using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common.Audit;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Represent the Audit entry.
    /// </summary>
    /// <example>
    ///<code>
    /// string documentIdInString = documentId.ToCustomString();
    ///AuditEntryBulkData auditEntryBulkData = new AuditEntryBulkData(AuditEntryType.DuplicateProcessDocument, new ResourceIdentity(documentId));
    ///auditEntryBulkData.Parameters = new object[] { documentIdInString };
    ///auditEntryBulkDatas.AddTailElement(auditEntryBk ulkData);
    ///</code>
    ///</example>
    [DataContract]
    public class AuditEntryBulkData
    {
        /// <summary>
        /// Initializes a new instance of the AuditEntryBulkData class.
        /// </summary>
        /// <param name="auditType"> The audit type.</param>
        /// <param name="resource"> The resource.</param> 
        public AuditEntryBulkData(AuditEntryType auditType, ResourceIdentity resource)
        {
            // A null resource is allowed and passed on to the entry unchanged.
            if (resource != null)
            {
                // Resolves the resource name before the entry is built; the false argument is
                // passed through as is.
                resource.PopulateResourceNameIfNotSpecified(false);
            }
            // This constructor runs only on direct creation; deserialization sets AuditEntry from
            // the wire without repeating the name population.
            AuditEntry = new AuditEntry(auditType, resource);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Audit Entry to set.
        /// </summary>
        [DataMember]
        public AuditEntry AuditEntry
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Parameter to set.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "It is an object array here to pass parameters for audit")]
        public object[] Parameters
        {
            get;
            set;
        }
    }
}
