using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions
{
    /// <summary>
    /// An error of a part of the document services, with the error code of that part, the
    /// arguments of its message and the text to show the user.
    /// </summary>
    /// <typeparam name="TErrorCode">Error codes of the part.</typeparam>
    [Serializable]
    public class DataFragmentException<TErrorCode> : Exception
    {
        public DataFragmentException(string message)
            : base(message)
        {
        }

        public DataFragmentException(TErrorCode errorCode, string message, Exception innerException, object[] messageArgs)
            : base(string.IsNullOrEmpty(message) ? errorCode.ToString() : message, innerException)
        {
            ErrorCode = errorCode;
            MessageArgs = messageArgs;
        }

        protected DataFragmentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>Gets or sets the error code.</summary>
        public TErrorCode ErrorCode { get; set; }

        /// <summary>Gets or sets the arguments of the message of the error code.</summary>
        public object[] MessageArgs { get; set; }

        /// <summary>Gets or sets the text to show the user.</summary>
        public string UserMessage { get; set; }

        private string overriddenMessage;

        /// <summary>The message set by <see cref="OverrideExceptionMessage"/>, else the original one.</summary>
        public override string Message
        {
            get { return string.IsNullOrEmpty(overriddenMessage) ? base.Message : overriddenMessage; }
        }

        /// <summary>Replaces the message of the exception (an empty one keeps the original).</summary>
        public void OverrideExceptionMessage(string message)
        {
            overriddenMessage = message;
        }
    }
}
