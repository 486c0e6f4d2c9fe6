using System;
using System.Collections.Generic;
using System.IO;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.RetryPolicies;

namespace Galtarix.CEBPM.DataLayer.Azure
{
    internal class BlobStorage : IBlobStorage
    {
        private const int MaxBlobBlockSize = 4194304;

        private static readonly Logger Logger = Logger.GetAssemblyLogger<BlobStorage>();

        private BlobRequestOptions _blobRequestOptions;
        private CloudStorageAccount _storageAccount;
        private CloudBlobClient _blobClient;
        private CloudBlobContainer _blobContainer;

        private IRetryPolicy _retryPolicy;
        private bool _disposed;

        ~BlobStorage()
        {
            Dispose(false);
        }

        /// <summary>
        /// This method is called before any other method in the <see cref="IBlobStorage" /> interface. It is used to initialize the BLOB storage connection.
        /// </summary>
        /// <param name="initParameters">Initialization parameters which are suitable for the specific implementation, must not be <c>null</c>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="initParameters" /> must not be <c>null</c>.</exception>
        /// <exception cref="RepositoryConfigurationException">The blob storage configuration was incorrect.</exception>
        public void Init(BlobStorageParameters initParameters)
        {
            if (initParameters == null)
            {
                throw new ArgumentNullException("initParameters");
            }

            _retryPolicy = GetBlobStorageRetryPolicy(initParameters.RetryTimeout, initParameters.RetryCount);
            _blobRequestOptions = new BlobRequestOptions
            {
                RetryPolicy = _retryPolicy,
            };

            using (Logger.StartNewActivity("IBlobStorage.Init({0})", initParameters.ContainerName))
            {
                if (!CloudStorageAccount.TryParse(initParameters.ConnectionString, out _storageAccount))
                {
                    throw new RepositoryConfigurationException(Resources.InvalidBlobStorageConfiguration);
                }

                _blobClient = _storageAccount.CreateCloudBlobClient();
                _blobContainer = _blobClient.GetContainerReference(initParameters.ContainerName);
                {
                    try
                    {
                        _blobContainer.CreateIfNotExists(_blobRequestOptions);
                        _blobContainer.SetPermissions(
                            new BlobContainerPermissions { PublicAccess = BlobContainerPublicAccessType.Blob },
                            options: _blobRequestOptions);
                    }
                    catch (StorageException exc)
                    {
                        //if the error is a network failure
                        //means we cannot check for the existence of the container
                        throw new BlobStorageException(Resources.UnableToInitializeBlobStorage, exc);
                    }
                }
            }
        }

        /// <summary>
        /// Do not use
        /// </summary>
        /// <param name="initParameters"></param>
        public void Init(IDictionary<string, string> initParameters)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates a new BLOB entity with the specified content.
        /// </summary>
        /// <param name="stream">The content of the BLOB.</param>
        /// <returns>The identifier of a new BLOB.</returns>
        public string CreateBlob(Stream stream)
        {
            using (Logger.StartNewActivity("IBlobStorage.CreateBlob()"))
            {
                var blobId = Guid.NewGuid().ToString();
                UpdateBlob(blobId, stream);
                return blobId;
            }
        }

        /// <summary>
        /// Uploads a new content to the specified BLOB. The blob must exist in the repository.
        /// </summary>
        /// <param name="blobId">Identifier of the BLOB to update, must exist in the repository.</param>
        /// <param name="stream">The content of the BLOB, must not be <c>null</c>.</param>
        public void UpdateBlob(string blobId, Stream stream)
        {
            using (Logger.StartNewActivity("IBlobStorage.UpdateBlob({0})", blobId))
            {
                var ckBlob = GetBlobReference(blobId);

                try
                {
                    ckBlob.UploadFromStream(stream, options: _blobRequestOptions);
                }
                catch (StorageException exc)
                {
                    throw new BlobStorageException(Resources.UnableToUplaodBlob, exc);
                }
            }
        }

        /// <summary>
        /// Downloads the content of the specified BLOB.
        /// </summary>
        /// <param name="blobId">The identifier of the BLOB to be read, must exist in the repository.</param>
        /// <param name="stream">The stream to write the BLOB content to, must not be <c>null</c>.</param>
        public void Download(string blobId, Stream stream)
        {
            using (Logger.StartNewActivity("IBlobStorage.Download({0})", blobId))
            {
                var ckBlob = GetBlobReference(blobId);

                try
                {
                    ckBlob.DownloadToStream(stream, options: _blobRequestOptions);
                }
                catch (StorageException exc)
                {
                    throw new BlobStorageException(Resources.UnableToDownloadBlob, exc);
                }
            }
        }

        /// <summary>
        /// Deletes a BLOB from the repository.
        /// </summary>
        /// <param name="blobId">The identifier of the BLOB to delete, must exist in the repository.</param>
        public void Delete(string blobId)
        {
            using (Logger.StartNewActivity("IBlobStorage.Delete({0})", blobId))
            {
                var ckBlob = GetBlobReference(blobId);

                try
                {
                    ckBlob.DeleteIfExists(options: _blobRequestOptions);
                }
                catch (StorageException exc)
                {
                    throw new BlobStorageException(Resources.UnableToDeleteBlob, exc);
                }
            }
        }

        /// <summary>
        /// Get the URL path to a BLOB so that it can be directly read as a file.
        /// </summary>
        /// <param name="blobId">The identifier of the BLOB to download, must exist in the repository.</param>
        public Uri GetBlobPath(string blobId)
        {
            var ckBlob = GetBlobReference(blobId);
            return ckBlob.Uri;
        }

        public void UploadBlock(string blobId, string blobBlockId, byte[] buffer, int offset, int count)
        {
            using (Logger.StartNewActivity("IBlobStorage.UploadBlock({0})", blobId))
            {
                var ckBlob = GetBlobReference(blobId);

                try
                {
                    using (var stream = new MemoryStream(buffer, offset, count))
                    {
                        ckBlob.PutBlock(blobBlockId, stream, null, options: _blobRequestOptions);
                    }
                }
                catch (StorageException exc)
                {
                    throw new BlobStorageException(Resources.UnableToUploadBlobBlock, exc);
                }
            }
        }

        public void CommitBlocks(string blobId, IList<string> blockList)
        {
            using (Logger.StartNewActivity("IBlobStorage.CommitBlocks"))
            {
                var ckBlob = GetBlobReference(blobId);

                try
                {
                    ckBlob.PutBlockList(blockList, options: _blobRequestOptions);
                }
                catch (StorageException exc)
                {
                    throw new BlobStorageException(Resources.UnableToCommitBlobBlocks, exc);
                }
            }
        }

        public int MaximumBlobBlockSize()
        {
            return MaxBlobBlockSize;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
        }

        private static IRetryPolicy GetBlobStorageRetryPolicy(double retryTimeout, int retryCount)
        {
            return new LinearRetry(TimeSpan.FromMilliseconds(retryTimeout), retryCount);
        }

        private CloudBlockBlob GetBlobReference(string blobId)
        {
            return _blobContainer.GetBlockBlobReference(blobId);
        }
    }
}
