using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// Model to hold the DocumentTypes whose custom properties can be fetched from PerceptiveContent
    /// </summary>
    public class DocumentTypes
    {
        /// <summary>
        /// Gets or Sets a collection of documentTypes
        /// </summary>
        [JsonProperty("documentTypes")]
        public DocumentTypeIdentityCollection AllDocumentTypes { get; set; }
    }

    /// <summary>
    /// Model to hold the FolderTypes whose custom properties can be fetched from PerceptiveContent
    /// </summary>
    public class FolderTypes
    {
        /// <summary>
        /// Gets or Sets a collection of folderTypes
        /// </summary>
        [JsonProperty("folderTypes")]
        public FolderTypeIdentityCollection AllFolderTypes { get; set; }
    }

}
