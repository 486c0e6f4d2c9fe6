using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Exceptions
{
    /// <summary>
    /// Raised when the blob storage fails to store, read or delete binary data.
    /// </summary>
    [Serializable]
    public class BlobStorageException : RepositoryException
    {
        public BlobStorageException() {}

        public BlobStorageException(string message) : base(message) {}

        public BlobStorageException(string message, Exception innerException) : base(message, innerException) {}

        protected BlobStorageException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
