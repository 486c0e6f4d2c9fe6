/*
 * Keeps binaries of an in-memory repository in process memory: metadata and bytes sit in two
 * concurrent dictionaries keyed by the same Guid, and chunked uploads collect in a per-image map
 * of chunk index to bytes. StoreContent is the single path that adds binaries; plain uploads,
 * stores with a preserved id and chunk commits all end there. It marks each new binary as orphaned
 * and committed and binds it to the storage's own context. CommitChunks removes an image's chunks,
 * joins them in index order and stores the result. Deletion refuses binaries that are registered
 * and not orphaned, and ignores unknown ids.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;
using IBinaryData = Galtarix.CEBPM.DataLayer.Api.IBinaryData;

namespace Galtarix.CEBPM.DataLayer.Implementation
{
    /// <summary>
    /// Binary storage of an in-memory repository: the content is kept in process memory.
    /// </summary>
    internal class InMemoryBinaryStorage : BinaryStorage
    {
        /// <summary>
        /// Metadata by binary id. Entries are added in StoreContent and removed in Delete(string).
        /// </summary>
        private readonly ConcurrentDictionary<Guid, BinaryEntity> _entities = new ConcurrentDictionary<Guid, BinaryEntity>();
        /// <summary>
        /// Content bytes under the same ids as the metadata entries.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, byte[]> _contents = new ConcurrentDictionary<Guid, byte[]>();
        /// <summary>
        /// Pending uploads, mapped by image id and then chunk index. An image's entry is removed as
        /// a whole by CommitChunks.
        /// </summary>
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<int, byte[]>> _chunks = new ConcurrentDictionary<string, ConcurrentDictionary<int, byte[]>>();
        private readonly RepositoryContext _context;

        public InMemoryBinaryStorage(Repository repository)
        {
            Repository = repository;
            BlobStorages = new Dictionary<string, IBlobStorage>();
            InMemory = true;
            // The storage's own context, used for binaries it creates and as the fallback for
            // found entities that have no context.
            _context = RepositoryContext.Create(null, string.Empty, repository, FolderLockType.None, true);
        }

        public override IBinaryData Find(string id)
        {
            return Find(id, true);
        }

        /// <summary>
        /// Stores the content under the given id, keeping ids of content moved between repositories.
        /// </summary>
        internal IBinaryData StoreWithPreservedId(Stream data, string mimeType, string id)
        {
            // The given id is passed to SetId. Storing again under an existing id overwrites both
            // dictionary entries.
            return StoreContent(ReadAll(data), mimeType, Repository.SessionId, id);
        }

        /// <summary>
        /// Writes the content of a binary into the stream.
        /// </summary>
        internal new void Load(BinaryEntity entity, Stream destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            byte[] content;
            // A binary without an id, or one whose content is not held here, raises
            // RepositoryAccessException. Otherwise all bytes are written at the destination's
            // current position.
            if (!entity.Id.HasValue || !_contents.TryGetValue(entity.Id.Value, out content))
            {
                throw new RepositoryAccessException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, entity.Id));
            }

            destination.Write(content, 0, content.Length);
        }

        public override void Update(IBinaryData binaryData, Stream data)
        {
            var binary = binaryData as BinaryData;
            if (binary == null)
            {
                throw new ArgumentException(Resources.ArgumentTypeNotExpected, "binaryData");
            }

            var content = ReadAll(data);
            // Replaces the stored bytes by indexer assignment and keeps the entity's Length in
            // step. A binary whose Id has no value makes Id.Value throw InvalidOperationException.
            _contents[binary.Entity.Id.Value] = content;
            binary.Entity.Length = content.Length;
        }

        public override void Delete(IBinaryData binaryData)
        {
            if (binaryData == null)
            {
                throw new ArgumentNullException("binaryData");
            }

            Delete(binaryData.Id);
        }

        public override void Delete(string id)
        {
            Guid realId;
            if (!Guid.TryParse(id, out realId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "id");
            }

            BinaryEntity entity;
            // A registered binary that is still attached (not orphaned) cannot be deleted. Unknown
            // ids pass this check, and the removals below then do nothing.
            if (_entities.TryGetValue(realId, out entity) && !entity.IsOrphan)
            {
                throw new RepositoryException(Resources.AssociatingNotOrphanBinary);
            }

            byte[] content;
            _entities.TryRemove(realId, out entity);
            _contents.TryRemove(realId, out content);
        }

        public override void Delete(IEnumerable<IBinaryData> binaries)
        {
            // Deletes one at a time. The first failure stops the loop, and binaries deleted before
            // it stay deleted.
            foreach (var binary in binaries)
            {
                Delete(binary);
            }
        }

        public override Api.IReadOnlyCollection<IBinaryData> FindSessionOrphans(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "sessionId");
            }

            // Selects orphans whose session id matches exactly, wrapping each in a new BinaryData
            // bound to the storage context.
            return new Collection.ReadOnlyCollection<IBinaryData>(_entities.Values
                .Where(e => e.IsOrphan && e.SessionId == sessionId)
                .Select(e => (IBinaryData)new BinaryData(e, _context, null)));
        }

        public override Api.IReadOnlyCollection<IBinaryData> FindHierarchyOrphans(string token)
        {
            Guid hierarchyId;
            if (!Guid.TryParse(token, out hierarchyId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "token");
            }

            // Same selection as FindSessionOrphans, but matching the deletion token against the
            // parsed Guid.
            return new Collection.ReadOnlyCollection<IBinaryData>(_entities.Values
                .Where(e => e.IsOrphan && e.DeletionToken == hierarchyId)
                .Select(e => (IBinaryData)new BinaryData(e, _context, null)));
        }

        public override void StoreChunk(string imageId, int chunkIndex, byte[] buffer, int offset, int count)
        {
            if (string.IsNullOrEmpty(imageId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "imageId");
            }

            // Copies only the given slice, so the caller may reuse the buffer. For example, offset
            // 10 and count 20 copy bytes 10 to 29. Storing the same chunk index again overwrites
            // the earlier chunk.
            var chunk = new byte[count];
            Buffer.BlockCopy(buffer, offset, chunk, 0, count);
            _chunks.GetOrAdd(imageId, _ => new ConcurrentDictionary<int, byte[]>())[chunkIndex] = chunk;
        }

        public override IBinaryData CommitChunks(string imageId, string mimeType)
        {
            ConcurrentDictionary<int, byte[]> chunks;
            if (!_chunks.TryRemove(imageId, out chunks))
            {
                throw new RepositoryException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, imageId));
            }

            // Chunks are joined by index, not by arrival. Indexes 0 and 2 are placed back to back,
            // with nothing between them.
            var content = chunks.OrderBy(c => c.Key).SelectMany(c => c.Value).ToArray();
            Guid id;
            // An image id that parses as a Guid becomes the binary's id. Any other image id gets a
            // newly generated one.
            return StoreContent(content, mimeType, Repository.SessionId, Guid.TryParse(imageId, out id) ? imageId : null);
        }

        public override int GetChunkCount(string imageId)
        {
            ConcurrentDictionary<int, byte[]> chunks;
            // Reports 0 for an image with no pending chunks, including one whose chunks were
            // already committed.
            return _chunks.TryGetValue(imageId, out chunks) ? chunks.Count : 0;
        }

        internal override Uri GetBinaryDataPath(BinaryEntity entity)
        {
            return new Uri("memory:///" + entity.GetIdAsString());
        }

        internal override IBinaryData Find(string id, bool allowNotFoundException)
        {
            Guid realId;
            if (!Guid.TryParse(id, out realId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "id");
            }

            BinaryEntity entity;
            if (_entities.TryGetValue(realId, out entity))
            {
                // Prefers the entity's own context and falls back to the storage context.
                return new BinaryData(entity, entity.Context ?? _context, null);
            }

            // Find(string) passes true, so callers of the public overload get an exception rather
            // than null.
            if (allowNotFoundException)
            {
                throw new RepositoryAccessException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, id));
            }

            return null;
        }

        protected override IBinaryData UploadBinaryData(Stream data, string mimeType, string sessionId)
        {
            return StoreContent(ReadAll(data), mimeType, sessionId, null);
        }

        private IBinaryData StoreContent(byte[] content, string mimeType, string sessionId, string preservedId)
        {
            var entity = BinaryEntity.SqlBinary("memory", mimeType, sessionId);
            if (preservedId != null)
            {
                entity.SetId(preservedId);
            }
            else
            {
                entity.GenerateId();
            }

            entity.Length = content.Length;
            // New content starts orphaned and committed, which is what FindSessionOrphans and the
            // delete check look for.
            entity.IsOrphan = true;
            entity.IsCommitted = true;
            entity.Context = _context;
            // Bytes are stored before the metadata, so an entity visible through Find already has
            // content for Load.
            _contents[entity.Id.Value] = content;
            _entities[entity.Id.Value] = entity;
            return new BinaryData(entity, _context, null);
        }

        private static byte[] ReadAll(Stream data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            using (var buffer = new MemoryStream())
            {
                // Copies from the stream's current position to its end. The source stream is not
                // disposed here.
                data.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
