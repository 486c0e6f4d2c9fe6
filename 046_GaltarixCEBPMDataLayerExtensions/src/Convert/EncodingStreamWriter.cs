using System.IO;
using System.Text;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    /// <summary>
    /// A stream writer that reports the given encoding (UTF-8 without byte order mark when none is
    /// given), so that the Xml declaration written through it names the encoding actually used.
    /// </summary>
    internal class EncodingStreamWriter : StreamWriter
    {
        private static readonly Encoding DefaultEncoding = new UTF8Encoding(false);

        public EncodingStreamWriter(Stream stream, Encoding encoding)
            : base(stream, encoding ?? DefaultEncoding)
        {
        }
    }
}
