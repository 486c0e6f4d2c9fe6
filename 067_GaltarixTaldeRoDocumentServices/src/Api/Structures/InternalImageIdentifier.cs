using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// Used internally to save also the details (BinaryData object etc.) about the image and thumbnail, if any.
    /// </summary>
    internal class InternalImageIdentifier
    {
        /// <summary>
        /// The ImageIdentifier we'll return to the user.
        /// </summary>
        internal ImageIdentifier ImageIdentifier { get; set; }

        /// <summary>
        /// Internally used for sessions
        /// </summary>
        internal IBinaryData ImageData { get; set; }

        /// <summary>
        /// Internally used for sessions
        /// </summary>
        internal IBinaryData ThumbnailData { get; set; }

        /// <summary>
        /// Bundles the public identifier with the stored image and thumbnail data objects so
        /// session code can reuse them.
        /// </summary>
        internal InternalImageIdentifier(ImageIdentifier imageIdentifier, IBinaryData imageData, IBinaryData thumbnailData)
        {
            ImageIdentifier = imageIdentifier;
            ImageData = imageData;
            ThumbnailData = thumbnailData;
        }
    }
}
