using System.IO;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// A binary stream with its MIME type, as the SDK service takes and returns it.
    /// </summary>
    public class BinaryData
    {
        public Stream Data { get; set; }

        public string MimeType { get; set; }
    }
}
