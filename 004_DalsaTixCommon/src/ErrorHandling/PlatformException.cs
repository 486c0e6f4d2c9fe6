using System;
using System.Runtime.Serialization;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Base of the exceptions the platform raises itself: carries the error code the message was
    /// built from and optional custom data that travels with the fault.
    /// </summary>
    [Serializable]
    public class PlatformException : ApplicationException
    {
        public PlatformException()
        {
        }

        public PlatformException(string message)
            : base(message)
        {
        }

        public PlatformException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public PlatformException(ErrorCode errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        protected PlatformException(SerializationInfo info, StreamingContext context)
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

        /// <summary>
        /// The error codes that the retry strategies treat as transient.
        /// </summary>
        public static class ErrorCodeTypes
        {
            public const ErrorCode GenerativeAITransientFailure = ErrorCode.GenerativeAITransientFailure;
            public const ErrorCode GenerativeAIConnectionFailure = ErrorCode.GenerativeAIConnectionFailure;
            public const ErrorCode HttpRequestException = ErrorCode.HttpRequestException;
            public const ErrorCode HttpConnectionFailure = ErrorCode.HttpConnectionFailure;
            public const ErrorCode FAILED_TO_EXECUTE_WORKFLOW = ErrorCode.FAILED_TO_EXECUTE_WORKFLOW;
            public const ErrorCode FAILED_TO_GENERATE_COMPLETION = ErrorCode.FAILED_TO_GENERATE_COMPLETION;
        }
    }
}
