/*
 * Defines the document services error, which carries a DSErrorCode and passes its constructor
 * arguments to the generic base error.
 */
using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions
{
    /// <summary>
    /// An error of the document services with its <see cref="DSErrorCode"/>.
    /// </summary>
    [Serializable]
    public class DocumentServicesExceptionEx : DataFragmentException<DSErrorCode>
    {
        public DocumentServicesExceptionEx(string message)
            : base(message)
        {
            // The base message-only constructor sets no code, so a plain message is marked
            // UNKNOWN_ERROR.
            ErrorCode = DSErrorCode.UNKNOWN_ERROR;
            UserMessage = message;
        }

        /// <summary>
        /// A null or empty message makes the base use the error code's name, such as
        /// "UNKNOWN_ERROR", as the message.
        /// </summary>
        public DocumentServicesExceptionEx(DSErrorCode errorCode, string message = null, Exception innerException = null, object[] messageArgs = null)
            : base(errorCode, message, innerException, messageArgs)
        {
        }

        /// <summary>
        /// No message is passed, so the message is the code's name, not the inner error's text.
        /// </summary>
        public DocumentServicesExceptionEx(DSErrorCode errorCode, Exception innerException)
            : base(errorCode, null, innerException, null)
        {
        }

        protected DocumentServicesExceptionEx(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
