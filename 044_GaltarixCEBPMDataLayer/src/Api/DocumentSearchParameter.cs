using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Criteria of a document search; empty values are not used as filters.
    /// </summary>
    public class DocumentSearchParameter
    {
        /// <summary>Gets or sets the document type name (matched exactly).</summary>
        public string DocumentType { get; set; }

        /// <summary>Gets or sets a part of the document id.</summary>
        public string PartOfId { get; set; }

        /// <summary>Gets or sets a part of the rejection reason.</summary>
        public string RejectedReason { get; set; }

        /// <summary>Gets or sets the time since which the document is unchanged.</summary>
        public DateTime? UnchangedSince { get; set; }

        /// <summary>Gets or sets the type of a field the document contains.</summary>
        public FieldType ContainsField { get; set; }
    }
}
