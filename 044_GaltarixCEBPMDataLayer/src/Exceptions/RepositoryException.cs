/*
 * Serves as the common, serializable base of the repository's exception types. Each constructor
 * only forwards its message, inner exception or serialization data to System.Exception and adds no
 * state of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Exceptions
{
    /// <summary>
    /// Base of the errors raised by the document repository.
    /// </summary>
    [Serializable]
    public class RepositoryException : Exception
    {
        public RepositoryException() {}

        public RepositoryException(string message) : base(message) {}

        public RepositoryException(string message, Exception innerException) : base(message, innerException) {}

        protected RepositoryException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
