using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Annotation assigned to the page.
    /// </summary>
    public interface IAnnotation
    {
        /// <summary>
        /// Gets or sets Left.
        /// </summary>
        int Left { get; set; }
        /// <summary>
        /// Gets or sets Top.
        /// </summary>
        int Top { get; set; }
        /// <summary>
        /// Gets or sets Text.
        /// </summary>
        string Text { get; set; }
        /// <summary>
        /// Gets or sets Author.
        /// </summary>
        string Author { get; set; }
        /// <summary>
        /// Gets or sets Timestamp.
        /// </summary>
        DateTime Timestamp { get; set; }
    }
}
