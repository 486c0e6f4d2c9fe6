using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Criteria of a folder search; empty values are not used as filters.
    /// </summary>
    public class FolderSearchParameter
    {
        /// <summary>Gets or sets a part of the folder id.</summary>
        public string PartOfId { get; set; }

        /// <summary>Gets or sets a part of the folder description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets who created the folder (matched exactly).</summary>
        public string CreatedBy { get; set; }

        /// <summary>Gets or sets the time since which the folder is unchanged.</summary>
        public DateTime? UnchangedSince { get; set; }

        /// <summary>Gets or sets the name of a field the folder contains.</summary>
        public string ContainsFieldName { get; set; }

        /// <summary>Gets or sets the name of a document type of the documents in the folder.</summary>
        public string ContainsDocumentType { get; set; }
    }
}
