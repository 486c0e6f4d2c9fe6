using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Exceptions
{
    /// <summary>
    /// Raised when the database behind the repository cannot be reached or fails.
    /// </summary>
    [Serializable]
    public class RepositoryAccessException : RepositoryException
    {
        public RepositoryAccessException() {}

        public RepositoryAccessException(string message) : base(message) {}

        public RepositoryAccessException(string message, Exception innerException) : base(message, innerException) {}

        protected RepositoryAccessException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
