using System.IO;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Content of a binary handed to an import: the data and its mime type.
    /// </summary>
    public class ImageInfo
    {
        public ImageInfo(Stream imageData, string mimeType)
        {
            ImageData = imageData;
            MimeType = mimeType;
        }

        public Stream ImageData { get; private set; }

        public string MimeType { get; private set; }
    }
}
