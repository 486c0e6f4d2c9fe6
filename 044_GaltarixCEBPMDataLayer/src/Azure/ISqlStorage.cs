using System.Collections.Generic;
using System.IO;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Data;

namespace Galtarix.CEBPM.DataLayer.Azure
{
    /// <summary>
    /// Describes functionality of SQL database storage.
    /// </summary>
    internal interface ISqlStorage
    {
        /// <summary>
        /// Initializes storage.
        /// </summary>
        /// <param name="parameters">Storage configuration parameters</param>
        void Init(BlobStorageParameters parameters);

        /// <summary>
        /// Creates item in the storage.
        /// </summary>
        /// <returns>Storage identifier of created item</returns>
        /// <param name="stream">Stream that contains data to write</param>
        /// <param name="session">The session scope</param>
        string CreateBlob(Stream stream, ISessionScope session);

        /// <summary>
        /// Updates item in the storage.
        /// </summary>
        /// <param name="blobId">Storage identifier of item to modify</param>
        /// <param name="stream">Stream that contains data to write</param>
        /// <param name="session">The session scope</param>
        void UpdateBlob(string blobId, Stream stream, ISessionScope session);

        /// <summary>
        /// Reads item from the storage.
        /// </summary>
        /// <param name="blobId">Storage identifier of item to read</param>
        /// <param name="stream">Stream where to put data</param>
        /// <param name="session">The session scope</param>
        void Download(string blobId, Stream stream, ISessionScope session);

        /// <summary>
        /// Deletes item from the storage.
        /// </summary>
        /// <param name="blobId">Storage identifier of item to remove</param>
        /// <param name="session">The session scope</param>
        void Delete(string blobId, ISessionScope session);

        /// <summary>
        /// Uploads block of data.
        /// </summary>
        /// <param name="blobId">Storage identifier of item to append to</param>
        /// <param name="blobBlockId">Parameter used by block creation operation to associate the block with the specified 
        /// blob. This id must be less than or equal to 64 bytes in size. For a given blob, the length of the value specified 
        /// for the blockId parameter must be the same size for each block.</param>
        /// <param name="buffer">The array of bytes from which to upload.</param>
        /// <param name="offset">The zero-based byte offset in buffer from which to begin uploading.</param>
        /// <param name="count">The number of bytes to be uploaded.</param>
        /// <param name="session">The session scope</param>
        void UploadBlock(string blobId, string blobBlockId, byte[] buffer, int offset, int count, ISessionScope session);

        /// <summary>
        /// Completes blob assembly by specifying the set of blocks that have been successfully 
        /// commited to the storage associated with the inputing blob.
        /// </summary>
        /// <param name="blobId">Blob id</param>
        /// <param name="blockList">List of block ids</param>
        void CommitBlocks(string blobId, IList<string> blockList);

        /// <summary>
        /// Gets the maximum possible block size allowed by specific data layer.
        /// </summary>
        /// <returns>The maximum block size allowed by specific data layer</returns>
        int MaximumBlobBlockSize();
    }
}
