namespace Galtarix.CEBPM.PdfCreator
{
    /// <summary>
    /// Archival PDF/A level to target; None gives a plain PDF. Members are matched by name, so
    /// their order is free.
    /// </summary>
    public enum PdfACompliance
    {
        /// <summary>
        /// Creates a Pdf document.
        /// </summary>
        None,

        /// <summary>
        /// Creates a Pdf/A-1a document.
        /// </summary>
        Level1A,

        /// <summary>
        /// Creates a Pdf/A-1b document.
        /// </summary>
        Level1B,

        /// <summary>
        /// Creates a Pdf/A-2a document.
        /// </summary>
        Level2A,

        /// <summary>
        /// Creates a Pdf/A-2u document.
        /// </summary>
        Level2U,

        /// <summary>
        /// Creates a Pdf/A-3a document.
        /// </summary>
        Level3A,

        /// <summary>
        /// Creates a Pdf/A-3u document.
        /// </summary>
        Level3U,
        /// <summary>
        /// Creates a Pdf/A-2b document.
        /// </summary>
        Level2B,

        /// <summary>
        /// Creates a Pdf/A-3b document.
        /// </summary>
        Level3B
    }

}
