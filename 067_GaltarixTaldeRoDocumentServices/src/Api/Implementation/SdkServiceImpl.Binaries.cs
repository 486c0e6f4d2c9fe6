using System.IO;
using System.Text;
using BinaryData = Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData;

namespace Galtarix.TaldeRo.DocumentServices.Api.Implementation
{
    internal partial class SdkServiceImpl
    {
        /// <summary>
        /// The name of the binary extension that holds an object's binary mappings for a rendition.
        /// </summary>
        internal static string BinaryMappingsExtensionName(string originalImageRendition)
        {
            return string.IsNullOrEmpty(originalImageRendition) ? "BinaryMappings" : "BinaryMappings_" + originalImageRendition;
        }

        public string StoreBinaryData(byte[] data, string mimeType, int offset, int length)
        {
            using (var stream = new MemoryStream(data, offset, length, false))
            {
                return ImportBinary(stream, mimeType).BinaryId;
            }
        }

        /// <summary>
        /// The mappings are kept as a JSON binary extension of the document or folder, one per original
        /// image rendition.
        /// </summary>
        public void SaveBinaryMappings(string objectId, bool isFolder, string json, string originalImageRendition)
        {
            var data = new BinaryData { Data = new MemoryStream(Encoding.UTF8.GetBytes(json ?? string.Empty)), MimeType = "application/json" };
            string name = BinaryMappingsExtensionName(originalImageRendition);
            if (isFolder)
            {
                SaveFolderBinaryExtension(objectId, name, data);
            }
            else
            {
                SaveDocumentBinaryExtension(objectId, name, data);
            }
        }
    }
}
