using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Ranges and document type of a document search; null values are not used as filters.
    /// </summary>
    public class DocumentSearchCriteria
    {
        public DateTime? CreatedAtFrom { get; set; }
        public DateTime? CreatedAtTo { get; set; }
        public DateTime? LastAccessedAtFrom { get; set; }
        public DateTime? LastAccessedAtTo { get; set; }
        public DateTime? FinishedAtFrom { get; set; }
        public DateTime? FinishedAtTo { get; set; }
        public string DocumentTypeId { get; set; }
        public string DocumentTypeName { get; set; }
        public double? DocumentTypeVersion { get; set; }
        public int? NumberOfPagesFrom { get; set; }
        public int? NumberOfPagesTo { get; set; }
        public long? MaxResults { get; set; }
    }
}
