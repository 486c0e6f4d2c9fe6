/*
 * Stores, reads, replaces and deletes binary payloads for a repository. Each payload's bytes live
 * either in a keyed blob storage or in SQL storage, and its metadata lives in a BinaryEntity saved
 * through the repository's FileDao. The mode depends on whether a primary blob storage id was
 * given at construction, and AES encryption applies only in blob mode when a password is supplied.
 * Whole uploads pass through PrepareInputStreamForUpload and CreateBinaryEntity inside nested
 * retries. Chunked uploads call StoreChunk once per chunk and then CommitChunks, which validates
 * and merges the blocks. Deletes remove database rows first and external blobs afterwards, and
 * results come back as BinaryData wrappers bound to a new RepositoryContext.
 */
using NHibernate;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Azure;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Encryption;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.DataLayer.Implementation.Collection;
using Galtarix.CEBPM.DataLayer.Properties;
using Galtarix.CEBPM.DataLayer.Retry;
using IBlobStorage = Galtarix.CEBPM.DataLayer.Api.IBlobStorage;
using IBinaryData = Galtarix.CEBPM.DataLayer.Api.IBinaryData;
using IBinaryStorage = Galtarix.CEBPM.DataLayer.Api.IBinaryStorage;

namespace Galtarix.CEBPM.DataLayer.Implementation
{
    /// <summary>
    /// Component responsible for saving/loading binary data.
    /// </summary>
    internal class BinaryStorage : IBinaryStorage, IDisposable
    {
        // Client RetryStrategy has some customizations.
        // Retry of SQL Blob insert should delay 0 seconds on subsequent retries (not like in MSSE Azure SQL RetryConnectionMinBackoff - 5 sec and MaxBackoff - 60 sec)
        private readonly RetryHandler _sqlBlobInsertRetry = new RetryHandler(
            new Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling.RetryPolicy<SqlBlobErrorDetectionStrategy>(
                new Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling.FixedInterval(Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling.RetryStrategy.DefaultClientRetryCount, TimeSpan.Zero)));

        /// <summary>
        /// Kept only to expose through EncryptionPassword; encryption itself goes through
        /// _encryptor.
        /// </summary>
        private readonly string _encryptionPassword;
        /// <summary>
        /// Fixed at construction: true only when a primary blob storage exists and the password is
        /// non-empty, so SQL mode never encrypts new data.
        /// </summary>
        private readonly bool _encryptionEnabled;
        /// <summary>
        /// Null whenever _encryptionEnabled is false; every use below is guarded by that flag, or
        /// by the encrypted-entity check in Load.
        /// </summary>
        private readonly IEncryptor _encryptor;
        /// <summary>
        /// Guards Dispose(bool) so storages are disposed at most once per instance.
        /// </summary>
        private bool _disposed;

        private static readonly Logger Logger = Logger.GetAssemblyLogger<BinaryStorage>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryStorage"/> class.
        /// </summary>
        /// <param name="repository">The associated repository.</param>
        /// <param name="sqlStorage">The SQL blob storage.</param>
        /// <param name="blobStorages">The dictionary with azure storages.</param>
        /// <param name="primaryId">The primary azure blob storage Id.</param>
        public BinaryStorage(Repository repository, ISqlStorage sqlStorage, IDictionary<string, IBlobStorage> blobStorages, string primaryId, string encryptionPassword) : this(blobStorages, primaryId, encryptionPassword)
        {
            // The chained constructor has already run, so blob storages and encryption are set up
            // before these two arguments are checked.
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            if (sqlStorage == null)
            {
                throw new ArgumentNullException("sqlStorage");
            }

            Repository = repository;
            SqlStorage = sqlStorage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryStorage"/> class.
        /// </summary>
        /// <param name="blobStorages">The dictionary with azure storages.</param>
        /// <param name="primaryId">The primary azure blob storage Id.</param>
        protected BinaryStorage(IDictionary<string, IBlobStorage> blobStorages, string primaryId, string encryptionPassword)
        {
            if (blobStorages == null)
            {
                throw new ArgumentNullException("blobStorages");
            }

            BlobStorages = blobStorages;

            // An empty or null primaryId leaves PrimaryBlobStorage null, which puts the instance
            // in SQL mode (IsAzure false).
            if (!string.IsNullOrEmpty(primaryId))
            {
                PrimaryBlobStorageId = primaryId;
                // GetBlobStorage throws when primaryId is not a key of blobStorages, so an unknown
                // primary id fails construction.
                PrimaryBlobStorage = GetBlobStorage(primaryId);
            }

            _encryptionPassword = encryptionPassword;
            // Must run after PrimaryBlobStorage is assigned, because IsAzure reads it; moving it
            // earlier would always disable encryption.
            _encryptionEnabled = IsAzure && !string.IsNullOrEmpty(encryptionPassword);
            _encryptor = _encryptionEnabled ? new AesEncryptor(encryptionPassword) : null;
        }

        /// <summary>
        /// Leaves every dependency null and encryption disabled; members that touch Repository,
        /// storages or the encryptor will fail on such an instance.
        /// </summary>
        protected BinaryStorage()
        {
            // Needed for Unit testing.
        }

        /// <summary>
        /// Gets the parent repository.
        /// </summary>
        public Repository Repository { get; internal set; }

        /// <summary>
        /// Gets the azure blob storages.
        /// </summary>
        public IDictionary<string, IBlobStorage> BlobStorages { get; internal set; }

        /// <summary>
        /// Gets the primary azure blob storage.
        /// </summary>
        public IBlobStorage PrimaryBlobStorage { get; internal set; }

        /// <summary>
        /// Gets the primary azure blob storage id.
        /// </summary>
        public string PrimaryBlobStorageId { get; internal set; }

        /// <summary>
        /// Gets the sql blob storage.
        /// </summary>
        public ISqlStorage SqlStorage { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether controller is working with azure storages.
        /// </summary>
        public bool IsAzure => PrimaryBlobStorage != null;

        /// <summary>
        /// Gets the encryption password
        /// </summary>
        internal string EncryptionPassword => _encryptionPassword;

        /// <summary>
        /// Gets flag value indicating whether library should store temporary binaries in Azure or in memory
        /// </summary>
        protected bool InMemory
        {
            // Read only by CreateChunks; nothing in this class assigns it, so it stays false
            // unless a derived type sets it.
            get;
            set;
        }

        /// <summary>
        /// Store a binary file using the current Repository session.
        /// </summary>
        /// <param name="data">Stream to store.</param>
        /// <param name="mimeType">Stream mime type.</param>
        /// <returns>Binary data managed object.</returns>
        public IBinaryData Store(Stream data, string mimeType)
        {
            using (Logger.StartNewActivity("IBinaryStorage.Store()"))
            {
                if (data == null)
                {
                    throw new ArgumentNullException("data");
                }

                // Tags the binary with the repository's current session id, the same id
                // FindOrphans later queries.
                return UploadBinaryData(data, mimeType, Repository.SessionId);
            }
        }

        /// <summary>
        /// Store binary data in storage.
        /// </summary>
        /// <param name="data">Stream to save.</param>
        /// <param name="mimeType">The mime type.</param>
        /// <param name="sessionId">Application's session Id.</param>
        /// <returns>Binary data managed object.</returns>
        public IBinaryData Store(Stream data, string mimeType, string sessionId)
        {
            using (Logger.StartNewActivity("IBinaryStorage.Store()"))
            {
                if (data == null)
                {
                    throw new ArgumentNullException("data");
                }

                // Empty strings are rejected as well as null, both reported as
                // ArgumentNullException.
                if (string.IsNullOrEmpty(sessionId))
                {
                    throw new ArgumentNullException("sessionId");
                }

                return UploadBinaryData(data, mimeType, sessionId);
            }
        }

        /// <summary>
        /// Splits multipage image to single pages and save every page as separate files in storage.
        /// </summary>
        /// <param name="data">The multipage image stream.</param>
        /// <param name="mimeType">Mime type of the multipage image.</param>
        /// <returns>Stored images.</returns>
        public Api.IReadOnlyCollection<IBinaryData> StoreMultipageImage(Stream data, string mimeType)
        {
            using (Logger.StartNewActivity("IBinaryStorage.StoreMultipageImage(Stream, string)"))
            {
                if (data == null)
                {
                    throw new ArgumentNullException("data");
                }

                try
                {
                    // Disposed only after every page has been stored, so the source image stays
                    // available while pages are converted.
                    using (var multipageFile = new MultipageFile(data))
                    {
                        var tasks = new List<Task<IBinaryData>>();
                        // Starts as an empty list so the finally block can run safely if page
                        // conversion throws before the assignment below.
                        var images = new List<Stream>();

                        try
                        {
                            // Every page is converted to its own in-memory TIFF stream before any
                            // upload starts.
                            images = multipageFile.Pages.Select(i => i.ToStream(RepositoryImageFormat.Tiff)).ToList();

                            // AddRange enumerates the Select at once, so one thread-pool upload
                            // per page is started here.
                            tasks.AddRange(images.Select(s => AsyncStore(s, mimeType)));

                            // Blocks until every upload ends; a failed upload surfaces as
                            // AggregateException, which the ImageOperationException handler below
                            // does not convert.
                            Task.WaitAll(tasks.ToArray());

                            // The tasks list follows page order, so the returned collection lists
                            // the stored pages in the same order as the source image.
                            return new ReadOnlyCollection<IBinaryData>(tasks.Select(t => t.Result));
                        }
                        finally
                        {
                            // Page streams are disposed only after WaitAll, because the upload
                            // tasks read them concurrently until then.
                            images.ForEach(s => s.Dispose());
                        }
                    }
                }
                catch (ImageOperationException e)
                {
                    // Only image-processing failures are rewrapped; the original exception is kept
                    // as the inner exception.
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Copies binary data to current repository.
        /// </summary>
        /// <param name="data">Binary data object that should be copied.</param>
        /// <returns>Binary data object from the current repository.</returns>
        public IBinaryData Copy(IBinaryData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            using (Logger.StartNewActivity("IBinaryStorage.Copy(binaryData:{0})", data.Id))
            {
                // The source's downloaded stream is disposed once Store has consumed it. The copy
                // is tagged with this repository's session, whatever session owned the source.
                using (Stream rawStream = data.Download())
                {
                    return Store(rawStream, data.MimeType);
                }
            }
        }

        /// <summary>
        ///  Download binary data.
        /// </summary>
        /// <param name="entity">The binary entity object.</param>
        /// <param name="stream">The binary data output stream.</param>
        public void Load(BinaryEntity entity, Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Decrypting needs _encryptor, which exists only when encryption is enabled.
            // Unencrypted entities load in either mode.
            if (!_encryptionEnabled && entity.IsEncrypted)
            {
                throw new BlobStorageException(Resources.SecretKeyNotProvided);
            }

            using (Logger.StartNewActivity("IBinaryStorage.Load(binaryData:{0})", entity.Id))
            {
                // entity.Length only sets the initial capacity; the buffer is used when bytes must
                // be decrypted or the caller's stream cannot seek.
                using (var localData = new MemoryStream((int)entity.Length))
                {
                    // Bytes are buffered locally when they must be decrypted, or when the target
                    // cannot seek, because the SQL retry below rewinds its target. Otherwise they
                    // go straight into the caller's stream.
                    Stream outputStream = (entity.IsEncrypted || !stream.CanSeek) ? localData : stream;

                    // A non-empty Path marks a blob-stored entity. Its own StorageId picks the
                    // store, not the primary one, so data in any configured store can be read.
                    if (!string.IsNullOrEmpty(entity.Path))
                    {
                        IBlobStorage storage = GetBlobStorage(entity.StorageId);
                        // GetBlobStorage already throws for an empty or unknown id, so this only
                        // catches a null value registered in the dictionary.
                        if (storage == null)
                        {
                            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.BlobStorageIsNotConfigured, entity.StorageId));
                        }

                        storage.Download(entity.Path, outputStream);
                    }
                    else if (!string.IsNullOrEmpty(entity.SqlPath))
                    {
                        // Remembered so every retry attempt can rewind the target to where this
                        // download began.
                        long startPosition = outputStream.Position;
                        RetryHandler
                            .ExecuteTransactionless(Repository, (session, transaction) =>
                            {
                                // Each attempt empties the buffer and rewinds the target, so a
                                // partly failed attempt is overwritten rather than appended to.
                                // For example, 300 bytes written before a failure are discarded
                                // when the next attempt restarts at startPosition.
                                localData.SetLength(0);
                                outputStream.Position = startPosition;
                                SqlStorage.Download(entity.SqlPath, outputStream, session);
                            });
                    }

                    if (entity.IsEncrypted)
                    {
                        // Rewinds before decrypting, so the decryptor reads the downloaded
                        // ciphertext from its start and writes plaintext into the caller's stream.
                        outputStream.Position = 0;
                        // The decryptor reads localData. outputStream is localData whenever
                        // the entity is encrypted, so resetting either position has the same effect.
                        _encryptor.Decrypt(localData, stream);
                    }
                    else if (outputStream != stream)
                    {
                        // Reached only for a non-seekable target with unencrypted data: the
                        // buffered bytes are copied from the start. If neither Path nor SqlPath is
                        // set, the buffer is empty and nothing is written.
                        localData.Position = 0;
                        localData.CopyTo(stream);
                    }
                }
            }
        }

        /// <summary>
        /// Async store the binary file to the repository using the current Repository session.
        /// </summary>
        /// <returns>Task for further processing.</returns>
        public Task<IBinaryData> AsyncStore(Stream data, string mimeType)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            using (Logger.StartNewActivity("IBinaryStorage.AsyncStore()"))
            {
                // The caller must keep the stream open until the task completes. The logging
                // activity ends as soon as the task is scheduled, so it does not cover the upload
                // itself.
                return Task<IBinaryData>.Factory.StartNew(() => UploadBinaryData(data, mimeType, Repository.SessionId));
            }
        }

        /// <summary>
        /// Finds binary data by its identifier.
        /// </summary>
        /// <param name="id">Binary data identifier.</param>
        /// <returns>Binary data managed object.</returns>
        public virtual IBinaryData Find(string id)
        {
            // Passes true as allowNotFoundException to FileDao.FindById. The internal overload
            // returns null only when that lookup yields null.
            return Find(id, true);
        }

        /// <summary>
        /// Delete an orphan binary file using the current Repository session.
        /// </summary>
        /// <param name="binaryData">Orphan binary file to be deleted.</param>
        public virtual void Delete(IBinaryData binaryData)
        {
            // The cast comes before the null check; a null argument gives a null cast result, but
            // the ArgumentNullException below is raised first.
            BinaryData binary = binaryData as BinaryData;
            if (binaryData == null)
            {
                throw new ArgumentNullException("binaryData");
            }

            if (binary == null)
            {
                throw new ArgumentException(Resources.ArgumentTypeNotExpected);
            }

            if (binary.Entity.Context == null)
            {
                throw new RepositoryException(Resources.ContextShouldntBeNull);
            }

            // Only orphan binaries may be removed through this overload; a referenced binary
            // raises a RepositoryException before any deletion.
            if (!binaryData.IsOrphan)
            {
                throw new RepositoryException(Resources.DeleteNotOrphanBinaryEntity);
            }

            using (Logger.StartNewActivity("IBinaryStorage.Delete(binaryData:{0})", binaryData.Id))
            {
                // Assigned inside the retried unit after the flush, so DeleteBlob sees a path only
                // when the row deletion reached the session. An empty value makes DeleteBlob do
                // nothing.
                var blobId = string.Empty;

                RetryHandler
                    .ExecuteStateless(Repository, (session, transaction) =>
                    {
                        transaction.FileDao.DeleteByQuery(new List<BinaryEntity> { binary.Entity });
                        // Marks the caller's in-memory entity as deleted so the wrapper reflects
                        // the removal.
                        binary.Entity.IsDeleted = true;
                        session.Flush();
                        blobId = binary.Entity.Path;
                    });

                // The blob is removed only after the database step has completed. SQL-stored
                // binaries have no Path, so DeleteBlob skips them.
                DeleteBlob(blobId, binary.Entity.StorageId);
            }
        }

        /// <summary>
        /// Deletes an orphan binary file using the current Repository session.
        /// </summary>
        /// <param name="id">Binary file identifier.</param>
        public virtual void Delete(string id)
        {
            Guid realId;
            // Any string that is not a GUID, including null or empty, is rejected with the "should
            // not be empty" message.
            if (!Guid.TryParse(id, out realId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "id");
            }

            using (Logger.StartNewActivity("IBinaryStorage.Delete(id:{0})", id))
            {
                string blobId = string.Empty;
                string storageId = string.Empty;

                RetryHandler
                    .ExecuteStateless(Repository, (session, transaction) =>
                    {
                        var entity = transaction.FileDao.FindById(realId);
                        // The orphan check runs inside the retried unit, so a referenced binary
                        // aborts it before any row is deleted.
                        if (!entity.IsOrphan)
                        {
                            throw new RepositoryException(Resources.DeleteNotOrphanBinaryEntity);
                        }

                        transaction.FileDao.DeleteByQuery(new List<BinaryEntity> { entity });
                        session.Flush();
                        blobId = entity.Path;
                        storageId = entity.StorageId;
                    });

                // As with the object overload, blob deletion follows the database deletion and is
                // skipped when Path is empty.
                DeleteBlob(blobId, storageId);
            }
        }

        /// <summary>
        /// Deletes orphan and not orphan binaries using the current Repository session.
        /// </summary>
        /// <param name="binaries">IEnumerable of binaries that should be deleted.</param>
        public virtual void Delete(IEnumerable<IBinaryData> binaries)
        {
            if (binaries == null)
            {
                throw new ArgumentNullException("binaries");
            }

            var orphans = new List<BinaryEntity>();

            using (Logger.StartNewActivity("IBinaryStorage.Delete(IEnumeraable<IBinaryData>)"))
            {
                List<KeyValuePair<string, string>> blobIds = new List<KeyValuePair<string, string>>();

                RetryHandler
                    .ExecuteStateless(Repository, (session, transaction) =>
                    {
                        var localIds = new List<KeyValuePair<string, string>>();

                        // Non-orphans and null items are skipped without error, so only orphans
                        // are deleted. An IBinaryData that is not a BinaryData makes Cast throw
                        // InvalidCastException.
                        foreach (var binary in binaries.Cast<BinaryData>().Where(binary => binary != null && binary.IsOrphan))
                        {
                            binary.Entity.IsDeleted = true;
                            orphans.Add(binary.Entity);
                            localIds.Add(new KeyValuePair<string, string>(binary.Entity.Path, binary.Entity.StorageId));
                        }

                        // With no orphans, no query or flush is issued and no blobs are deleted.
                        if (orphans.Count > 0)
                        {
                            transaction.FileDao.DeleteByQuery(orphans);
                            session.Flush();
                            // Blob keys are published to the outer list only after the flush
                            // succeeds, so a failed attempt adds no blob deletions.
                            blobIds.AddRange(localIds);
                        }
                    });

                foreach (var blobId in blobIds)
                {
                    // Key is the blob path and Value the storage id recorded for each deleted
                    // entity.
                    DeleteBlob(blobId.Key, blobId.Value);
                }
            }
        }

        /// <summary>
        /// Search session orphans.
        /// </summary>
        /// <returns>Collection of the binaries, touched by the specified session.</returns>
        public Api.IReadOnlyCollection<IBinaryData> FindOrphans()
        {
            return FindSessionOrphans(Repository.SessionId);
        }

        /// <summary>
        /// Search session orphans
        /// </summary>
        /// <returns>Collection of the binaries, touched by the specified session</returns>
        public virtual Api.IReadOnlyCollection<IBinaryData> FindSessionOrphans(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                // Empty or null session ids are rejected before any query runs.
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "sessionId");
            }

            using (Logger.StartNewActivity("IBinaryStorage.FindOrphans(sessionId:{0})", sessionId))
            {
                return Repository.Retry
                    .Execute<ReadOnlyCollection<IBinaryData>>(
                        Repository.IsolationLevel,
                        null,
                        (session, transaction) =>
                        {
                            // In blob mode, orphans are restricted to those recorded under the
                            // primary storage id; in SQL mode no storage filter is passed.
                            var result = transaction.FileDao.FindOrphans(sessionId, IsAzure ? PrimaryBlobStorageId : null);
                            // The context is bound to this query's session, and each wrapper uses
                            // it.
                            RepositoryContext context = RepositoryContext.Create(session, string.Empty, Repository, FolderLockType.None, true);
                            return new ReadOnlyCollection<IBinaryData>(
                                   result.Select(entity => new BinaryData(entity, context, null)));
                        },
                        () => Repository.SessionManager.OpenSession());
            }
        }

        /// <summary>
        /// Search hierarchy orphans
        /// </summary>
        /// <returns>Collection of the orphan binaries of the specified hierarchy</returns>
        public virtual Api.IReadOnlyCollection<IBinaryData> FindHierarchyOrphans(string token)
        {
            // The logging activity starts before the token is validated, so rejected tokens are
            // logged too.
            using (Logger.StartNewActivity("IBinaryStorage.FindHierarchyOrphans(token:{0})", token))
            {
                Guid hierarchyId;
                if (!Guid.TryParse(token, out hierarchyId))
                {
                    // Non-GUID tokens are rejected with the same "should not be empty" message
                    // used for ids.
                    throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "token");
                }

                return Repository.Retry
                    .Execute<ReadOnlyCollection<IBinaryData>>(
                        Repository.IsolationLevel,
                        null,
                        (session, transaction) =>
                        {
                            // Queries by hierarchy id only: the session id is null, and the
                            // storage filter matches FindSessionOrphans.
                            var result = transaction.FileDao.FindOrphans(null, hierarchyId, IsAzure ? PrimaryBlobStorageId : null);
                            RepositoryContext context = RepositoryContext.Create(session, string.Empty, Repository, FolderLockType.None, true);
                            return new ReadOnlyCollection<IBinaryData>(
                                   result.Select(entity => new BinaryData(entity, context, null)));
                        },
                        () => Repository.SessionManager.OpenSession());
            }
        }

        /// <summary>
        /// Stores the chunk.
        /// </summary>
        /// <param name="imageId">The image id (converted binary Id).</param>
        /// <param name="chunkIndex">Index of the chunk.</param>
        /// <param name="buffer">The array containing the data.</param>
        /// <param name="offset">The start offset of the chunked data.</param>
        /// <param name="count">The amount of data.</param>
        public virtual void StoreChunk(string imageId, int chunkIndex, byte[] buffer, int offset, int count)
        {
            using (Logger.StartNewActivity("IBinaryStorage.StoreChunk(imageId:{0}, chunk #:{1})", imageId, chunkIndex))
            {
                // An outer zero-delay retry around the repository retry. A SQL blob error
                // recognised by SqlBlobErrorDetectionStrategy reruns the whole unit, including the
                // entity lookup.
                _sqlBlobInsertRetry.RetryPolicy.ExecuteAction(() =>
                {
                    RetryHandler
                        .ExecuteStateless(Repository, (session, transaction) =>
                        {
                            // Chunk uploads are keyed by imageId, not by the binary's Id.
                            BinaryEntity binaryEntity = transaction.FileDao.FindByImageId(imageId);
                            if (binaryEntity == null)
                            {
                                // The first chunk for an imageId creates the entity. StorageId is
                                // the primary id, which is null in SQL mode.
                                binaryEntity = BinaryEntity.CreateChunkedBinaryEntity(Repository.SessionId, imageId, IsAzure);
                                binaryEntity.StorageId = PrimaryBlobStorageId;
                                transaction.FileDao.Save(binaryEntity);
                                session.Flush();
                            }

                            // Once CommitChunks has merged the data, no further chunks are
                            // accepted for that imageId.
                            if (binaryEntity.IsCommitted)
                            {
                                throw new RepositoryException(Resources.BinaryDataAlreadyCommitted);
                            }

                            // Walks backwards so RemoveAt does not shift entries still to be
                            // visited. It drops every block of a resent chunk index, so a repeated
                            // chunk replaces the earlier one; for example, blocks 2/0 and 2/1 are
                            // both removed when chunk 2 arrives again.
                            for (var i = binaryEntity.Chunks.Count - 1; i >= 0; i--)
                            {
                                if (binaryEntity.Chunks[i].ChunkIndex == chunkIndex)
                                {
                                    binaryEntity.Chunks.RemoveAt(i);
                                }
                            }

                            // ToList forces the block uploads inside CreateChunks to run now,
                            // within this attempt and session, before each chunk row is saved.
                            var chunks = CreateChunks(binaryEntity, chunkIndex, buffer, offset, count, session).ToList();
                            chunks.ForEach(c => transaction.FileDao.SaveChunk(c));
                            session.Flush();
                        });
                });
            }
        }

        /// <summary>
        /// Commits the chunks and recreates the blob slicing blocks.
        /// </summary>
        /// <param name="imageId">The blob id.</param>
        /// <param name="mimeType">The binary entity image mime type.</param>
        /// <returns>[IBinaryData](../Api/IBinaryData.md): The recreated binary data.</returns>
        public virtual IBinaryData CommitChunks(string imageId, string mimeType)
        {
            using (Logger.StartNewActivity("IBinaryStorage.CommitChunks(imageId:{0}, mimeType:{1})", imageId, mimeType))
            {
                return Repository.Retry
                    .Execute<IBinaryData>(
                        Repository.IsolationLevel,
                        null,
                        (session, transaction) =>
                        {
                            BinaryEntity binaryEntity = transaction.FileDao.FindByImageId(imageId);
                            if (binaryEntity == null)
                            {
                                // Committing an imageId that never received a chunk is an error
                                // rather than an empty binary.
                                throw new RepositoryException(Resources.ChunksWasntSubmitted);
                            }

                            if (binaryEntity.IsCommitted)
                            {
                                // A repeated commit returns the existing binary without merging
                                // again, so CommitChunks can safely be retried.
                                return CreateBinaryEntityWrapper(binaryEntity, session);
                            }

                            // The sequence is checked before any merge, so a gap leaves the chunks
                            // uncommitted and still editable.
                            ValidateChunksSequence(binaryEntity);

                            // Blob mode merges by committing blob blocks; SQL mode merges chunk
                            // rows into a new SQL blob.
                            if (PrimaryBlobStorage != null)
                            {
                                return MergeAsuzeChunkedData(session, transaction, binaryEntity, mimeType);
                            }

                            return MergeSqlChunkedData(session, transaction, binaryEntity, mimeType);
                        },
                        () => Repository.SessionManager.OpenSession());
            }
        }

        /// <summary>
        /// Returns 0 when no entity exists for imageId. Otherwise it returns the number of entries
        /// in Chunks, which holds one entry per stored block, so a chunk split into three blocks
        /// counts as three.
        /// </summary>
        public virtual int GetChunkCount(string imageId)
        {
            using (Logger.StartNewActivity("IBinaryStorage.GetChunkCount(imageId:{0})", imageId))
            {
                return RetryHandler
                    .ExecuteTransactionless(
                        Repository,
                        (session, transaction) =>
                        {
                            BinaryEntity binaryEntity = transaction.FileDao.FindByImageId(imageId);
                            if (binaryEntity == null)
                            {
                                return 0;
                            }

                            return binaryEntity.Chunks.Count;
                        });
            }
        }

        /// <summary>
        /// Replaces the bytes of an existing binary in place, keeping its Id, path and storage, and
        /// updates its stored length and encryption flag.
        /// </summary>
        public virtual void Update(IBinaryData binaryData, Stream data)
        {
            if (binaryData == null)
            {
                throw new ArgumentNullException("binaryData");
            }

            using (Logger.StartNewActivity("BinaryStorage.Update(entity:{0}, sessionId:{1}).", binaryData.Id, Repository.SessionId))
            {
                if (data == null)
                {
                    throw new ArgumentNullException("data");
                }

                var binary = binaryData as BinaryData;
                if (binary == null)
                {
                    throw new InvalidOperationException("Error on casting BinaryData");
                }

                using (var localData = new MemoryStream())
                {
                    // preparedStream is either the caller's seekable stream, when nothing is
                    // encrypted, or localData holding encrypted or copied bytes; localData is
                    // disposed with this block.
                    Stream preparedStream = PrepareInputStreamForUpload(data, localData);

                    // Measured after preparation, so with encryption on, the stored Length is the
                    // ciphertext size.
                    long binaryLength = preparedStream.Length;

                    // The blob path applies only in blob mode when the entity has a Path. The blob
                    // is rewritten outside any transaction, and only then is the row updated.
                    if (IsAzure && !string.IsNullOrEmpty(binary.Entity.Path))
                    {
                        preparedStream.Position = 0;
                        GetBlobStorage(binary.Entity.StorageId).UpdateBlob(binary.Entity.Path, preparedStream);

                        RetryHandler
                            .ExecuteStateless(Repository, (session, transaction) =>
                            {
                                // Set from the current setting because the payload was just
                                // rewritten under that setting.
                                binary.Entity.IsEncrypted = _encryptionEnabled;

                                UpdateBinaryLength(binary.Entity, binaryLength, session);
                            });
                    }
                    else if (!string.IsNullOrEmpty(binary.Entity.SqlPath))
                    {
                        RetryHandler
                            .ExecuteStateless(Repository, (session, transaction) =>
                            {
                                // Rewound inside the retried unit so every attempt uploads from
                                // the first byte.
                                preparedStream.Position = 0;

                                SqlStorage.UpdateBlob(binary.Entity.SqlPath, preparedStream, session);

                                binary.Entity.IsEncrypted = _encryptionEnabled;

                                UpdateBinaryLength(binary.Entity, binaryLength, session);
                            });
                    }
                    else
                    {
                        // Reached when the entity has a Path but the instance is in SQL mode, or
                        // when it has neither path.
                        throw new InvalidOperationException("Neither azure nor sql storage details is not configured.");
                    }
                }
            }
        }

        public void Dispose()
        {
            // Disposing through the public method also disposes every registered blob storage,
            // including the primary one.
            Dispose(true);
        }

        /// <summary>
        /// Returns the blob location for blob-stored entities, and null for SQL-stored ones, which
        /// have no Path.
        /// </summary>
        internal virtual Uri GetBinaryDataPath(BinaryEntity entity)
        {
            if (!string.IsNullOrEmpty(entity.Path))
            {
                return GetBlobStorage(entity.StorageId).GetBlobPath(entity.Path);
            }

            return null;
        }

        /// <summary>
        /// Validates the id as a GUID and runs a read-only retried lookup in a fresh session. It
        /// returns null when FindById yields null, otherwise a wrapper bound to that session.
        /// </summary>
        internal virtual IBinaryData Find(string id, bool allowNotFoundException)
        {
            Guid realId;
            if (!Guid.TryParse(id, out realId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "id");
            }

            using (Logger.StartNewActivity("IBinaryStorage.Find(id:{0})", id))
            {
                return Repository.Retry
                    .ExecuteReadonly(
                        null,
                        (session, transaction) =>
                        {
                            // read the data
                            BinaryEntity entity = transaction.FileDao.FindById(realId, allowNotFoundException);

                            if (entity == null)
                            {
                                return null;
                            }

                            return CreateBinaryEntityWrapper(entity, session);
                        },
                        () => Repository.SessionManager.OpenSession());
            }
        }

        /// <summary>
        /// Accepts the chunks only if the first block of each chunk (ChunkBlockIndex 0), in
        /// collection order, carries ChunkIndex 0, 1, 2 and so on. For example, indices 0, 1, 3
        /// fail at the third because 2 is expected; a duplicate 0, 1, 1 fails the same way; an
        /// empty list passes.
        /// </summary>
        protected static void ValidateChunksSequence(BinaryEntity binaryEntity)
        {
            using (Logger.StartNewActivity("BinaryStorage.ValidateChunksSequence(entity:{0}).", binaryEntity?.Id))
            {
                if (binaryEntity == null)
                {
                    throw new ArgumentNullException("binaryEntity");
                }

                var curInd = 0;

                foreach (ChunkEntity chunk in binaryEntity.Chunks.Where(chunkEntity => chunkEntity.ChunkBlockIndex == 0))
                {
                    if (curInd != chunk.ChunkIndex)
                    {
                        throw new RepositoryException(Resources.ChunkMissedOrDuplicate);
                    }

                    curInd++;
                }
            }
        }

        /// <summary>
        /// Wraps an entity in BinaryData with a new context bound to the given session and no
        /// folder lock.
        /// </summary>
        protected IBinaryData CreateBinaryEntityWrapper(BinaryEntity binaryEntity, ISessionScope session)
        {
            return new BinaryData(binaryEntity, RepositoryContext.Create(session, string.Empty, Repository, FolderLockType.None, true), null);
        }

        /// <summary>
        /// Blob-mode merge: committing the staged block ids turns them into the blob at the
        /// entity's Path. Download and upload target that same Path for the optional encryption
        /// pass, and post-processing is empty because the Path already locates the data.
        /// </summary>
        protected IBinaryData MergeAsuzeChunkedData(ISessionScope session, ITransactionScope transaction, BinaryEntity binaryEntity, string mimeType)
        {
            return MergeChunks(
                session,
                transaction,
                binaryEntity,
                mimeType,
                () =>
                {
                    // Block ids follow Chunks order, which fixes the byte order of the committed
                    // blob.
                    List<string> blockIdCollection = binaryEntity.Chunks.Select(chunk => chunk.BlockId).ToList();

                    PrimaryBlobStorage.CommitBlocks(binaryEntity.Path, blockIdCollection);
                },
                stream => PrimaryBlobStorage.Download(binaryEntity.Path, stream),
                stream => PrimaryBlobStorage.UpdateBlob(binaryEntity.Path, stream),
                param0 => { });
        }

        /// <summary>
        /// Shared commit sequence: merge, then optionally encrypt, then mark the entity committed
        /// and save it. The delegates supply backend-specific merge, download, upload and
        /// post-processing, so a new backend needs only these four actions.
        /// </summary>
        protected virtual IBinaryData MergeChunks(
            ISessionScope session,
            ITransactionScope transaction,
            BinaryEntity binaryEntity,
            string mimeType,
            Action mergeChunksAction,
            Action<Stream> downloadBinaryAction,
            Action<Stream> uploadBinaryAction,
            Action<BinaryEntity> postProcessAction)
        {
            using (Logger.StartNewActivity("BinaryStorage.MergeAsuzeChunkedData(entity:{0}, sessionId:{1}).", binaryEntity?.Id, Repository.SessionId))
            {
                // Merging must come first, because the download below reads the merged result.
                mergeChunksAction.Invoke();

                // Chunks are uploaded unencrypted, so with encryption on, the merged plaintext is
                // downloaded, encrypted in memory and uploaded over itself.
                if (_encryptionEnabled)
                {
                    using (var localStream = new MemoryStream())
                    {
                        using (var encryptedStream = new MemoryStream())
                        {
                            downloadBinaryAction.Invoke(localStream);

                            localStream.Position = 0;
                            _encryptor.Encrypt(localStream, encryptedStream);

                            encryptedStream.Position = 0;
                            uploadBinaryAction.Invoke(encryptedStream);
                        }
                    }
                }

                // Marking the entity committed makes later StoreChunk calls fail and later
                // CommitChunks calls return early.
                binaryEntity.IsEncrypted = _encryptionEnabled;
                binaryEntity.IsCommitted = true;
                // Clearing Chunks drops the per-block bookkeeping once the data exists as one
                // payload.
                binaryEntity.Chunks.Clear();
                binaryEntity.MimeType = mimeType;

                // Runs before the save, so fields it sets, such as SqlPath, are persisted with the
                // entity.
                postProcessAction.Invoke(binaryEntity);

                transaction.FileDao.Save(binaryEntity);
                session.Flush();

                return CreateBinaryEntityWrapper(binaryEntity, session);
            }
        }

        /// <summary>
        /// Splits one chunk's bytes into blocks and uploads each block. The block size is the blob
        /// store's maximum block size in blob mode, or the whole chunk otherwise. It returns one
        /// ChunkEntity per block, tagged with the chunk index and a rising block index.
        /// </summary>
        protected IEnumerable<ChunkEntity> CreateChunks(BinaryEntity binaryEntity, int chunkIndex, byte[] buffer, int offset, int count, ISessionScope session)
        {
            using (Logger.StartNewActivity("BinaryStorage.CreateChunks(entity:{0}, sessionId:{1}).", binaryEntity.Id, Repository.SessionId))
            {
                List<ChunkEntity> chunksCollection = new List<ChunkEntity>();

                // For example, with count 10 MB and a 4 MB block limit, the loop uploads blocks of
                // 4, 4 and 2 MB with block indexes 0, 1 and 2. In SQL mode, or with InMemory set,
                // the chunk is uploaded as a single block.
                var chunkSize = IsAzure
                    ? (InMemory ? count : PrimaryBlobStorage.MaximumBlobBlockSize())
                    : count;

                var blockIndex = 0;

                do
                {
                    ChunkEntity chunk = ChunkEntity.CreateChunk(chunkIndex, blockIndex, IsAzure);
                    chunk.ParentBinaryEntity = binaryEntity;

                    // Shrinks only the last block to the remaining bytes; earlier blocks keep the
                    // full size.
                    if (chunkSize > count)
                    {
                        chunkSize = count;
                    }

                    // Blob blocks are staged under the entity's Path; SQL blocks go under the
                    // chunk's own SqlPath within the given session.
                    if (IsAzure)
                    {
                        PrimaryBlobStorage.UploadBlock(binaryEntity.Path, chunk.BlockId, buffer, offset, chunkSize);
                    }
                    else
                    {
                        SqlStorage.UploadBlock(chunk.SqlPath, chunk.BlockId, buffer, offset, chunkSize, session);
                    }

                    // Advances through the buffer. The do-while means a zero count still produces
                    // one empty block, so every chunk index gets a block 0.
                    count -= chunkSize;
                    offset += chunkSize;
                    blockIndex++;

                    chunksCollection.Add(chunk);
                }
                while (count > 0);

                return chunksCollection;
            }
        }

        /// <summary>
        /// Prepares the input once outside the retries, then writes payload and entity inside the
        /// repository retry, which is itself wrapped by the zero-delay SQL blob retry. The new
        /// entity carries a context created in that session, and that context is reused for the
        /// returned wrapper.
        /// </summary>
        protected virtual IBinaryData UploadBinaryData(Stream data, string mimeType, string sessionId)
        {
            using (Logger.StartNewActivity("BinaryStorage.UploadBinaryData(mimeType:{0}, sessionId:{1})", mimeType, sessionId))
            {
                using (var localData = new MemoryStream())
                {
                    Stream preparedStream = PrepareInputStreamForUpload(data, localData);

                    // Measured after preparation, so with encryption on, Length is the ciphertext
                    // size.
                    long binaryLength = preparedStream.Length;

                    return _sqlBlobInsertRetry.RetryPolicy.ExecuteAction(() =>
                    {
                        var binary = Repository.Retry
                            .Execute(Repository.IsolationLevel,
                                null,
                                (session, transaction) =>
                                {
                                    // Rewound inside the retried unit so each attempt writes the
                                    // payload from its first byte.
                                    preparedStream.Position = 0;
                                    BinaryEntity newEntity = CreateBinaryEntity(preparedStream, mimeType, sessionId, binaryLength, session);

                                    transaction.FileDao.Save(newEntity);

                                    // Attached to the entity so the wrapper built after the
                                    // retries can reuse the same context.
                                    newEntity.Context = RepositoryContext.Create(session, null, Repository, FolderLockType.None, true);

                                    session.Flush();

                                    Logger.LogInfo("Data uploaded to {0}.", newEntity.Id);

                                    return newEntity;
                                },
                                () => Repository.SessionManager.OpenSession());

                        // A new wrapper is built on each outer attempt, using the entity returned
                        // by that attempt.
                        return new BinaryData(binary, binary.Context, null);
                    });
                }
            }
        }

        /// <summary>
        /// Writes the payload to the active backend and builds the matching entity. In blob mode,
        /// the new blob is created in the primary storage and that storage's id is recorded; in SQL
        /// mode, the blob is created within the session. Length and IsEncrypted are copied from the
        /// caller's values and the current setting.
        /// </summary>
        protected BinaryEntity CreateBinaryEntity(Stream data, string mimeType, string sessionId, long length, ISessionScope session)
        {
            BinaryEntity entity;
            if (IsAzure)
            {
                string blobId = PrimaryBlobStorage.CreateBlob(data);

                entity = BinaryEntity.AzureBinary(blobId, mimeType, sessionId);
                entity.StorageId = PrimaryBlobStorageId;
            }
            else
            {
                string blobId = SqlStorage.CreateBlob(data, session);
                entity = BinaryEntity.SqlBinary(blobId, mimeType, sessionId);
            }

            entity.Length = length;
            entity.IsEncrypted = _encryptionEnabled;
            return entity;
        }

        /// <summary>
        /// Deletes a blob by its path from the store with the given id. An empty path, as for
        /// SQL-stored binaries, does nothing; an empty or unknown storage id throws from
        /// GetBlobStorage.
        /// </summary>
        protected void DeleteBlob(string blobId, string storageType)
        {
            if (!string.IsNullOrEmpty(blobId))
            {
                IBlobStorage blobStorage = GetBlobStorage(storageType);

                blobStorage.Delete(blobId);
            }
        }

        /// <summary>
        /// Disposes the primary storage and then every value in BlobStorages, skipping nulls. The
        /// _disposed flag makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (PrimaryBlobStorage != null)
                    {
                        PrimaryBlobStorage.Dispose();
                    }

                    BlobStorages.Values.ToList().ForEach(bs =>
                    {
                        if (bs != null)
                        {
                            bs.Dispose();
                        }
                    });
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Writes only the Length column with an HQL bulk update through the underlying NHibernate
        /// session, so the session must be an NHibernateSessionScope. It then copies the value onto
        /// the in-memory entity so both agree.
        /// </summary>
        private static void UpdateBinaryLength(BinaryEntity entity, long length, ISessionScope session)
        {
            IQuery entityUpdate = ((NHibernateSessionScope)session).Session.CreateQuery("update BinaryEntity set Length=:length where Id=:binaryId")
                                                                   .SetParameter("length", length)
                                                                   .SetParameter("binaryId", entity.Id);
            entityUpdate.ExecuteUpdate();
            entity.Length = length;
        }

        /// <summary>
        /// SQL-mode merge: FileDao combines the chunk rows into a SQL blob under a new GUID.
        /// Download and upload use that id for the optional encryption pass, and post-processing
        /// stores it as SqlPath so Load can find the merged data.
        /// </summary>
        private IBinaryData MergeSqlChunkedData(ISessionScope session, ITransactionScope transaction, BinaryEntity binaryEntity, string mimeType)
        {
            string blobId = Guid.NewGuid().ToString();

            return MergeChunks(
                 session,
                 transaction,
                 binaryEntity,
                 mimeType,
                 () => { transaction.FileDao.MergeChunks(binaryEntity, blobId); },
                 stream => SqlStorage.Download(blobId, stream, session),
                 stream => SqlStorage.UpdateBlob(blobId, stream, session),
                 b => b.SqlPath = blobId);
        }

        /// <summary>
        /// Looks up a storage by key and throws InvalidOperationException for an empty id or an id
        /// missing from BlobStorages, so callers never receive a lookup miss.
        /// </summary>
        private IBlobStorage GetBlobStorage(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new InvalidOperationException(Resources.StorageNotSet);
            }

            IBlobStorage blobStorage;

            if (!BlobStorages.TryGetValue(id, out blobStorage))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.BlobStorageIsNotConfigured, id));
            }

            return blobStorage;
        }

        /// <summary>
        /// Returns a stream ready to upload. A seekable input without encryption is returned as is;
        /// every other case fills localData and returns it. The caller owns and disposes localData.
        /// </summary>
        private Stream PrepareInputStreamForUpload(Stream data, MemoryStream localData)
        {
            Stream preparedStream;
            if (data.CanSeek)
            {
                if (_encryptionEnabled)
                {
                    _encryptor.Encrypt(data, localData);
                    preparedStream = localData;
                }
                else
                {
                    preparedStream = data;
                }
            }
            else
            {
                // A non-seekable input is first copied into a temporary buffer, so the encryptor
                // or the copy reads from a rewound stream; that buffer is disposed before
                // returning.
                using (var inputData = new MemoryStream())
                {
                    data.CopyTo(inputData);

                    inputData.Seek(0, SeekOrigin.Begin);

                    if (_encryptionEnabled)
                    {
                        _encryptor.Encrypt(inputData, localData);
                        preparedStream = localData;
                    }
                    else
                    {
                        inputData.CopyTo(localData);
                        preparedStream = localData;
                    }
                }
            }
            return preparedStream;
        }
    }
}
