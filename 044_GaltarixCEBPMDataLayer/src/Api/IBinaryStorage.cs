using System.IO;
using System.Threading.Tasks;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Stores, finds and deletes the binary content of a repository.
    /// </summary>
    public interface IBinaryStorage
    {
        /// <summary>Stores a binary file using the current repository session.</summary>
        IBinaryData Store(Stream data, string mimeType);

        /// <summary>Stores a binary file for the given application session.</summary>
        IBinaryData Store(Stream data, string mimeType, string sessionId);

        /// <summary>Splits a multipage image into single pages and stores every page.</summary>
        IReadOnlyCollection<IBinaryData> StoreMultipageImage(Stream data, string mimeType);

        /// <summary>Copies binary data to the current repository.</summary>
        IBinaryData Copy(IBinaryData data);

        /// <summary>Stores a binary file asynchronously.</summary>
        Task<IBinaryData> AsyncStore(Stream data, string mimeType);

        /// <summary>Finds binary data by its identifier.</summary>
        IBinaryData Find(string id);

        /// <summary>Deletes orphan binary data.</summary>
        void Delete(IBinaryData binaryData);

        /// <summary>Deletes orphan binary data by its identifier.</summary>
        void Delete(string id);

        /// <summary>Deletes a set of orphan binary data.</summary>
        void Delete(System.Collections.Generic.IEnumerable<IBinaryData> binaries);

        /// <summary>Finds the orphans of the current session.</summary>
        IReadOnlyCollection<IBinaryData> FindOrphans();

        /// <summary>Finds the orphans of the given session.</summary>
        IReadOnlyCollection<IBinaryData> FindSessionOrphans(string sessionId);

        /// <summary>Finds the orphans of the given hierarchy.</summary>
        IReadOnlyCollection<IBinaryData> FindHierarchyOrphans(string token);

        /// <summary>Stores one chunk of an image uploaded in parts.</summary>
        void StoreChunk(string imageId, int chunkIndex, byte[] buffer, int offset, int count);

        /// <summary>Joins the stored chunks into one binary.</summary>
        IBinaryData CommitChunks(string imageId, string mimeType);

        /// <summary>Gets the number of chunks stored for an image.</summary>
        int GetChunkCount(string imageId);

        /// <summary>Replaces the content of binary data.</summary>
        void Update(IBinaryData binaryData, Stream data);
    }
}
