using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Exceptions;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    /// <summary>
    /// The LogicalLayerException class represents exceptions that are thrown by the Logical Layer
    /// </summary>
    [Serializable]
    public class LogicalLayerException : RepositoryException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalLayerException"/> class
        /// </summary>
        public LogicalLayerException() {}

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalLayerException"/> class
        /// </summary>
        /// <param name="message">The message that describes the error</param>
        /// <param name="innerException">The exception that is the cause of the current exception</param>
        public LogicalLayerException(string message, Exception innerException) : base(message, innerException) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalLayerException"/> class
        /// </summary>
        /// <param name="message">The message that describes the error</param>
        public LogicalLayerException(string message) : base(message) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalLayerException"/> class with serialized data
        /// </summary>
        /// <param name="info">The object that holds the serialized object data</param>
        /// <param name="context">The contextual information about the source or destination</param>
        protected LogicalLayerException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
