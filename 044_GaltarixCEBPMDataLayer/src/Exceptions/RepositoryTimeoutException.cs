/*
 * Derives from RepositoryAccessException rather than directly from RepositoryException, so a catch
 * for access failures also takes timeouts. The four constructors forward their arguments to the
 * base and add no state.
 */
using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Exceptions
{
    /// <summary>
    /// Raised when a database session times out.
    /// </summary>
    [Serializable]
    public class RepositoryTimeoutException : RepositoryAccessException
    {
        public RepositoryTimeoutException() {}

        public RepositoryTimeoutException(string message) : base(message) {}

        public RepositoryTimeoutException(string message, Exception innerException) : base(message, innerException) {}

        protected RepositoryTimeoutException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
