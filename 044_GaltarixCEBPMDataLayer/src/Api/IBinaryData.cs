using System;
using System.IO;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Binary content (image, source file, extension) kept by the repository binary storage.
    /// </summary>
    public interface IBinaryData
    {
        /// <summary>Gets the identifier of the binary data.</summary>
        string Id { get; }

        /// <summary>Gets the mime type of the content.</summary>
        string MimeType { get; }

        /// <summary>Gets a value indicating whether no repository object refers to the content.</summary>
        bool IsOrphan { get; }

        /// <summary>Gets the id of the session that stored the content.</summary>
        string SessionId { get; }

        /// <summary>Gets the content length in bytes.</summary>
        long Length { get; }

        /// <summary>Gets the time the content was stored.</summary>
        DateTime CreationDate { get; }

        /// <summary>Gets the location of the content in its storage.</summary>
        Uri Url { get; }

        /// <summary>Downloads the content into a new stream positioned at its start.</summary>
        Stream Download();

        /// <summary>Downloads the content into the given stream.</summary>
        void DownloadTo(Stream destination);
    }
}
