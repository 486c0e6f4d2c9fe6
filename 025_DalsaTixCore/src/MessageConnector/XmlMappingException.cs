namespace DalsaTix.Core.MessageConnector
{
    using System;
    using System.Web;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// An exception class that signals that there was an error while mapping message XML to internal process data structures
    /// </summary>
    [Serializable]
    public class XmlMappingException : UserException
    {
        /// <summary>
        /// Require access to the inner exception to fully specify the error
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception</param>
        /// <param name="innerException">The inner exception.</param>
        public XmlMappingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <inheritdoc />
        public XmlMappingException()
        {
        }

        /// <inheritdoc />
        public XmlMappingException(string message)
            : base(message)
        {
        }

        /// <inheritdoc />
        protected XmlMappingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
