using System.IO;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// This interface is implemented by the export caller to provide streams as needed.
    /// </summary>
    public interface IStreamProvider
    {
        /// <summary>
        /// Get a new stream for the export
        /// </summary>
        /// <param name="isSrcDoc">If this is in reference to the source document (true) or PDFs (false)</param>
        /// <returns>A new stream</returns>
        Stream GetNextStream(bool isSrcDoc = false);

        /// <summary>
        /// Tells the caller its done with a stream.
        /// </summary>
        /// <param name="stream">The stream we are done with</param>
        void CompleteStream(Stream stream);
    }
}
