using System;
using System.Collections.Generic;
using System.IO;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
	/// Defines binary data storage manipulation operations.
	/// </summary>
    public interface IBlobStorage : IDisposable
    {
        /// <summary>
        /// Initializes storage.
        /// </summary>
        /// <param name="parameters">Storage configuration parameters</param>
        void Init(IDictionary<string, string> parameters);

        /// <summary>
        /// Creates item in the storage.
        /// </summary>
        /// <returns>Storage identifier of created item</returns>
        /// <param name="stream">Stream that contains data to write</param>
        string CreateBlob(Stream stream);

        /// <summary>
        /// Updates item in the storage.
        /// </summary>
        /// <param name="blobId">Storage identifier of item to modify</param>
        /// <param name="stream">Stream that contains data to write</param>
        void UpdateBlob(string blobId, Stream stream);

        /// <summary>
        /// Reads item from the storage.
        /// </summary>
        /// <param name="blobId">Storage identifier of item to read</param>
        /// <param name="stream">Stream where to put data</param>
        void Download(string blobId, Stream stream);

        /// <summary>
        /// Deletes item from the storage.
        /// </summary>
        /// <param name="blobId">Storage identifier of item to remove</param>
        void Delete(string blobId);

        /// <summary>
        /// Gets URI for given blob id.
        /// </summary>
        /// <param name="blobId">Storage identifier of item</param>
        /// <returns>Storage internal URI to the item</returns>
        Uri GetBlobPath(string blobId);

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
        void UploadBlock(string blobId, string blobBlockId, byte[] buffer, int offset, int count);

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
        /// <remarks>
        /// This method should be considered obsolete and may be removed in 9.3.Use the DefaultChunkSize parameter on the repository to configure the chunk size.
        /// </remarks>
        int MaximumBlobBlockSize();
    }
}
