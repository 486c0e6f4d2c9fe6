using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Raised when a value (such as a file type) cannot be converted to the form the document
    /// services need (such as a MIME type).
    /// </summary>
    [Serializable]
    public class ConversionFailureException : Exception
    {
        public ConversionFailureException()
        {
        }

        public ConversionFailureException(string message)
            : base(message)
        {
        }

        public ConversionFailureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ConversionFailureException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
