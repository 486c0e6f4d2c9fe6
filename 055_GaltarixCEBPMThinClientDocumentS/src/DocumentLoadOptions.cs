using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Flags; Words is meant to combine with a page option, such as 0x06.
    /// </summary>
    [Flags]
    public enum DocumentLoadOptions
    {
        NoPages = 0x01,
        Pages = 0x02,
        Words = 0x04,
        /// <summary>
        /// Load the sub-documents with the document.
        /// </summary>
        SubDocuments = 0x08,
        Default = Pages,
        DocumentProperties = NoPages,
        Extended = Pages | Words,
    }
}
