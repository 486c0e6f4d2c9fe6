using System.IO;
using System.IO.Compression;
using System.Text;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.Utilities
{
    /// <summary>
    /// Gzip packing of project files (FPR): the stored project is the gzipped UTF-8 project XML.
    /// </summary>
    internal static class Converter
    {
        public static string GetDecompressedString(byte[] compressedFile)
        {
            using (var compressedStream = new MemoryStream(compressedFile))
            using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
            using (var streamReader = new StreamReader(zipStream))
            {
                return streamReader.ReadToEnd();
            }
        }

        public static byte[] GetGzippedString(string text)
        {
            byte[] bytes = new UTF8Encoding().GetBytes(text);
            using (var compressedStream = new MemoryStream())
            {
                // The gzip stream is closed before ToArray so that its last block is written.
                using (var zipStream = new GZipStream(compressedStream, CompressionMode.Compress))
                {
                    zipStream.Write(bytes, 0, bytes.Length);
                }
                return compressedStream.ToArray();
            }
        }
    }
}
