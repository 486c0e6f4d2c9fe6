using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Extensions
{
    /// <summary>
    /// Raised when a document or folder cannot be converted to or from the extraction engine's files.
    /// </summary>
    [Serializable]
    public class ConversionException : Exception
    {
        public ConversionException()
        {
        }

        public ConversionException(string message)
            : base(message)
        {
        }

        public ConversionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ConversionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
