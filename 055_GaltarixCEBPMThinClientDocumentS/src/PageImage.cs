using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    #region PageImage

    /// <summary>
    /// Class containing image data and layout parameters for page representation.
    /// </summary>
    [DataContract]
    public class PageImage
    {
        /// <summary>
        /// Upper bound for thumbnail size, 600 by 600 pixels.
        /// </summary>
        internal const int ThumbnailMaxWidth = 600;   // maximal width of thumbnail
        internal const int ThumbnailMaxHeight = 600;   // maximal height of thumbnail

        /// <summary>
        /// Default thumbnail size of 88 by 114 pixels, a portrait shape.
        /// </summary>
        internal const int DefaultThumbanailWidth = 88; // default width of thumbnail
        internal const int DefaultThumbanailHeight = 114; // default height of thumbnail

        /// <summary>
        /// Gets the index of the image. Positive for base images, negative for singe-instance images
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        [DataMember(Name = "index")]
        public int Index { get; private set; }

        /// <summary>
        /// Gets the identifier of the image.
        /// </summary>
        /// <value>
        /// The image identifier.
        /// </value>
        [DataMember(Name = "imageId")]
        public string ImageId { get; private set; }

        /// <summary>
        /// Gets the renditions of the image. should contain:
        ///    "REND_FULL" for the full resolution image
        ///    "REND_100" for thumbnail
        /// </summary>
        /// <value>
        /// The renditions.
        /// </value>
        [DataMember(Name = "renditions")]
        public IList<RenditionImage> Renditions { get; private set; }

        /// <summary>
        /// Class containing rendition image parameters.
        /// </summary>
        [DataContract]
        public class RenditionImage
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RenditionImage"/> class.
            /// </summary>
            /// <param name="name">The name.</param>
            /// <param name="dataId">The data identifier.</param>
            public RenditionImage(string name, string dataId)
            {
                // Name is a rendition name such as the ones in the Renditions summary. DataId
                // refers to the binary holding that rendition.
                Name = name;
                DataId = dataId;
            }

            /// <summary>
            /// Gets the name of the rendition.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            [DataMember(Name = "name")]
            public string Name { get; private set; }

            /// <summary>
            /// Gets the identifier of the binary data associated with rendition.
            /// </summary>
            /// <value>
            /// The data identifier.
            /// </value>
            [DataMember(Name = "dataId")]
            public string DataId { get; private set; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageImage"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="imageId">The image identifier.</param>
        public PageImage(int index = -1, string imageId = null)
        {
            // The default index of -1 falls in the negative range that the Index summary reserves
            // for single-instance images.
            Index = index;
            ImageId = imageId;
            // Starts as an empty list, never null, so callers can add renditions right away.
            Renditions = new List<RenditionImage>();
        }

    }

    #endregion
}
