/*
 * Declares data access for binary entities keyed by nullable Guid, covering orphan search per
 * session, lookups by image id, bulk deletion, and chunked storage where saved chunks are merged
 * under a blob id.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data
{
    internal interface IFileDao:IGenericDao<BinaryEntity,Guid?>
    {
        IEnumerable<BinaryEntity> FindOrphans(string sessionId, string storageId = null);
        /// <summary>
        /// Like the other overload, the storage id defaults to null; this one also takes a nullable
        /// delete token.
        /// </summary>
        IEnumerable<BinaryEntity> FindOrphans(string sessionId, Guid? deleteToken, string storageId = null);
        void Initialize(BinaryEntity entity);
        void DeleteByQuery(IEnumerable<BinaryEntity> entities);
        BinaryEntity FindByImageId(string imageId);
        ICollection<BinaryEntity> FindImages(IEnumerable<string> itemIds);
        void MergeChunks(BinaryEntity entity, string blobId);
        void SaveChunk(ChunkEntity chunk);
    }
}
