using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Exceptions
{
    /// <summary>
    /// Raised when an object is locked by someone else or a required lock is missing.
    /// </summary>
    [Serializable]
    public class RepositoryObjectLockException : RepositoryException
    {
        public RepositoryObjectLockException() {}

        public RepositoryObjectLockException(string message) : base(message) {}

        public RepositoryObjectLockException(string message, Exception innerException) : base(message, innerException) {}

        protected RepositoryObjectLockException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
