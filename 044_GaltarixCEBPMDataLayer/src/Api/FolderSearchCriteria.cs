using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Ranges and folder type of a folder search; null values are not used as filters.
    /// </summary>
    public class FolderSearchCriteria
    {
        public DateTime? CreatedAtFrom { get; set; }
        public DateTime? CreatedAtTo { get; set; }
        public DateTime? LastAccessedAtFrom { get; set; }
        public DateTime? LastAccessedAtTo { get; set; }
        public string FolderTypeId { get; set; }
        public string FolderTypeName { get; set; }
        public double? FolderTypeVersion { get; set; }
        public bool? SearchInRootFoldersOnly { get; set; }
        public long? MaxResults { get; set; }
    }
}
