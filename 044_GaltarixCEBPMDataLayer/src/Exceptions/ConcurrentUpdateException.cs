using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Exceptions
{
    /// <summary>
    /// Raised when an object was changed by another session since it was loaded.
    /// </summary>
    [Serializable]
    public class ConcurrentUpdateException : RepositoryException
    {
        public ConcurrentUpdateException() {}

        public ConcurrentUpdateException(string message) : base(message) {}

        public ConcurrentUpdateException(string message, Exception innerException) : base(message, innerException) {}

        protected ConcurrentUpdateException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
