using System.Drawing;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Describes single rendition.
    /// </summary>
    public interface IRendition
    {
        /// <summary>
        /// Gets Name
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets Data
        /// </summary>
        IBinaryData Data { get; }
        /// <summary>
        /// Gets Size
        /// </summary>
        Size Size { get; }
        /// <summary>
        /// Gets HorizontalResolution
        /// </summary>
        float HorizontalResolution { get; }
        /// <summary>
        /// Gets VerticalResolution
        /// </summary>
        float VerticalResolution { get; }
    }
}
