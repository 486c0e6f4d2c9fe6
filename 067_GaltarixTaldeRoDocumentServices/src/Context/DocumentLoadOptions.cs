using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Context
{
    /// <summary>
    /// Defines which information gets loaded for a specific document.
    /// </summary>
    public class DocumentLoadOptions
    {
        public DocumentLoadOptions()
        {
            // By default documents are loaded locked and with all information.
            RequiresLock = true;
            LoadOptions = DocumentLoadFlags.All;
        }
        /// <summary>
        /// Defines the collection of document-specific information that gets loaded.
        /// </summary>
        public DocumentLoadFlags LoadOptions { get; set; }
        /// <summary>
        /// Specifies if the document should be locked (default) when it is loaded to the Local Context.
        /// </summary>
        public bool RequiresLock { get; set; }

        /// <summary>
        /// Unlike the constructor's default, this shared instance loads DocumentLoadFlags.Default,
        /// while RequiresLock stays true.
        /// </summary>
        public static readonly DocumentLoadOptions Default = new DocumentLoadOptions { LoadOptions = DocumentLoadFlags.Default };
    }
}
