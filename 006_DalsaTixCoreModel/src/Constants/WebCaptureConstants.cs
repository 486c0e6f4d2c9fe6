namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Web Capture constants
    /// </summary>
    public static class WebCaptureConstants
    {
        #region Constants
        /// <summary>
        /// Path for delete page image path from the button
        /// </summary>
        public const string DeletePageImagePath = "viewerdeletepage.png";

        /// <summary>
        /// Path for page down image path from the button
        /// </summary>
        public const string PageDownImagePath = "viewerreorderdown.png";

        /// <summary>
        /// Path for page up image path from the button
        /// </summary>
        public const string PageUpImagePath = "viewerreorderup.png";

        /// <summary>
        /// PDF File type
        /// </summary>
        public const string PdfMimeType = "application/pdf";

        #endregion
    }                
}
