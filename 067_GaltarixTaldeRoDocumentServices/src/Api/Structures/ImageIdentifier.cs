using System.Runtime.Serialization;
using System.Text;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// Identifies the ImageId and ThumbnailId (if any) saved in the repository. Also describes the image
    /// data
    /// </summary>
    [DataContract]
    public class ImageIdentifier
    {
        /// <summary>
        /// ImageId - the repository id of the image. Uuid string
        /// </summary>
        [DataMember(Name = "imageId")]
        public string ImageId { get; set; }

        /// <summary>
        /// Thumbnail id (if any) - the repository id of the thumbnail. Uuid string or null
        /// </summary>
        [DataMember(Name = "thumbnailId")]
        public string ThumbnailId { get; set; }

        /// <summary>
        /// Original image id (if any) - after cropping, the repository id of the original image. Uuid string or null
        /// </summary>
        [DataMember(Name = "originalImageId")]
        public string OriginalImageId { get; set; }

        /// <summary>
        /// Information about the image
        /// </summary>
        public ImageInfo ImageInfo { get; set; }

        /// <summary>
        /// ImageInfo is left out of the text.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("ImageId=").Append(ImageId)
                .Append(", ThumbnailId=").Append(ThumbnailId)
                .Append(", OriginalImageId=").Append(OriginalImageId).ToString();
        }
    }
}
