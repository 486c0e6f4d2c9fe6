/*
 * Hands out a new empty MemoryStream for each request, ignoring isSrcDoc, and rewinds a completed
 * seekable stream to position 0 for reading.
 */
using System.IO;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    class MemoryStreamProvider : IStreamProvider
    {
        #region IStreamProvider

        public Stream GetNextStream(bool isSrcDoc = false)
        {
            return new MemoryStream();
        }

        public void CompleteStream(Stream stream)
        {
            if (stream != null && stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        #endregion
    }
}
