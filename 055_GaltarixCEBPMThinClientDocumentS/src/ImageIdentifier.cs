/*
 * Describes an image for data contract serialization. ImageIdentifier sends its three ids under
 * lower-camel member names, while ImageInfo carries size, resolution and page count.
 */
using System.Drawing;
using Galtarix.CEBPM.DataLayer.Api;
using System.Runtime.Serialization;
using System.Text;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [DataContract]
    public class ImageIdentifier
    {
        [DataMember(Name = "imageId")]
        public string ImageId { get; set; }

        [DataMember(Name = "thumbnailId")]
        public string ThumbnailId { get; set; }

        [DataMember(Name = "originalImageId")]
        public string OriginalImageId { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so the data contract serializer leaves it out of the
        /// output.
        /// </summary>
        public ImageInfo ImageInfo { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ImageId=").Append(ImageId)
                .Append(", ThumbnailId=").Append(ThumbnailId)
                .Append(", OriginalImageId=").Append(OriginalImageId);
            return sb.ToString();
        }
    }

    public class ImageInfo
    {
        public Size Size { get; set; }

        public float HorzRes { get; set; }

        public float VertRes { get; set; }

        public int NumPages { get; set; }
    }
}
