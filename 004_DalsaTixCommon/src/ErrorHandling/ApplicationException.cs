using System;
using System.Runtime.Serialization;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Base of the exceptions the platform raises itself: carries the error code the message was
    /// built from and optional custom data that travels with the fault.
    /// </summary>
    [Serializable]
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException()
        {
        }

        public ApplicationException(string message)
            : base(message)
        {
        }

        public ApplicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ApplicationException(ErrorCode errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        protected ApplicationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ErrorCode = (ErrorCode)info.GetInt32("ErrorCode");
        }

        public ErrorCode ErrorCode { get; set; }

        public object CustomData { get; set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", (int)ErrorCode);
        }
    }
}
