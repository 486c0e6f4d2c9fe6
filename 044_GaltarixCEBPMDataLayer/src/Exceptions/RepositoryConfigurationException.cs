/*
 * Defines a serializable subtype of RepositoryException, so a catch for RepositoryException also
 * takes it. Each of its four constructors passes its message, inner exception or serialization
 * data straight to the base.
 */
using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Exceptions
{
    /// <summary>
    /// Raised when the repository configuration is missing or invalid.
    /// </summary>
    [Serializable]
    public class RepositoryConfigurationException : RepositoryException
    {
        public RepositoryConfigurationException() {}

        public RepositoryConfigurationException(string message) : base(message) {}

        public RepositoryConfigurationException(string message, Exception innerException) : base(message, innerException) {}

        protected RepositoryConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
