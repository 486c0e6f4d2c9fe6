using Galtarix.CEBPM.DataLayer.Api;
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Document data type
    /// </summary>
    public enum DocumentDataType
    {
        /// <summary>
        /// Any available data type
        /// </summary>
        AnyAvailable = 0x00,

        /// <summary>
        /// The source file
        /// </summary>
        SourceFile = 0x01,

        /// <summary>
        /// PDF file.
        /// </summary>
        Pdf = 0x02,

        /// <summary>
        /// Single or multipage data type.
        /// </summary>
        SingleOrMultiPage = 0x03,
        MimeType = 4,
        PagesSnippetsImport = 5,
        SourceDocument = 6,
    }
}
