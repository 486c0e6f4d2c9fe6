using System;
using System.Runtime.Serialization;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// An error the user can act on (bad input, missing item, state conflict); its message is
    /// shown to the caller as it is.
    /// </summary>
    [Serializable]
    public class UserException : ApplicationException
    {
        public UserException()
        {
        }

        public UserException(string message)
            : base(message)
        {
        }

        public UserException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public UserException(ErrorCode errorCode, string message)
            : base(errorCode, message, null)
        {
        }

        public UserException(ErrorCode errorCode, string message, Exception innerException)
            : base(errorCode, message, innerException)
        {
        }

        protected UserException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
