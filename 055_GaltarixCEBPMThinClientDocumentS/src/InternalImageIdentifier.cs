/*
 * Pairs a public ImageIdentifier with the binary image and thumbnail data behind it. The
 * constructor stores all three references exactly as given, with no checks.
 */
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    internal class InternalImageIdentifier
    {
        internal ImageIdentifier ImageIdentifier { get; set; }
        internal IBinaryData ImageData { get; set; }
        internal IBinaryData ThumbnailData { get; set; }


        internal InternalImageIdentifier(ImageIdentifier imageIdentifier, IBinaryData imageData, IBinaryData thumbnailData)
        {
            this.ImageIdentifier = imageIdentifier;
            this.ImageData = imageData;
            this.ThumbnailData = thumbnailData;
        }
    }
}
