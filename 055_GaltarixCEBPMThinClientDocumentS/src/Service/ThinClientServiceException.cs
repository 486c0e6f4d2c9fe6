using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Service
{
    /// <summary>
    /// Specialization of Galtarix.CEBPM.ThinClient.DocumentServices.Service.ServiceException containing extra metadata
    /// </summary>
    public class ThinClientServiceException : Exception
    {
        /// <summary>
        ///  Specialization of Galtarix.CEBPM.ThinClient.DocumentServices.Service.ServiceException containing extra metadata
        /// </summary>
        public ServiceException ServiceException { get; set; }

        /// <summary>
        /// The exception message copies the fault message, and the fault is kept for callers that
        /// build client faults from it.
        /// </summary>
        public ThinClientServiceException(ServiceException se) : base(se.Message)
        {
            this.ServiceException = se;
        }
    }

    /// <summary>
    /// Service Exception containing extra metadata
    /// </summary>
    [DataContract]
    public class ServiceException
    {
        /// <summary>
        /// Exception message
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Exception type
        /// </summary>
        [DataMember]
        public string ExceptionType { get; set; }

        /// <summary>
        /// Metadata additional exception info
        /// </summary>
        [DataMember]
        public ServiceExceptionDetail ExceptionDetail { get; set; }

        /// <summary>
        /// Exception error code
        /// </summary>
        [DataMember]
        public ErrorCode Code { get; set; }

        /// <summary>
        /// Exception error code as a string
        /// </summary>
        [DataMember]
        public string CodeValue
        {
            // Serialized as the enum name, for example "SYSTEM_PROBLEMS", so clients can read the
            // code as text.
            get
            {
                return Code.ToString();
            }

            set
            {
                ErrorCode code;
                // An unknown or null name leaves Code unchanged rather than throwing during
                // deserialization.
                if (Enum.TryParse(value, out code))
                {
                    Code = code;
                }
            }
        }

        /// <summary>
        ///  Inner message of the caught exception (if exists)
        /// </summary>
        [DataMember]
        public string InnerMessage { get; set; }

        /// <summary>
        /// Default c'tor
        /// </summary>
        public ServiceException()
        {
        }

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="code">Error code</param>
        /// <param name="message">Error message</param>
        /// <param name="exception">Exception</param>
        /// <param name="innerMessage">Inner message of the caught exception</param>
        /// <param name="helpLink">Help link</param>
        public ServiceException(ErrorCode code, string message, Exception exception = null, string innerMessage = null, string helpLink = null)
        {
            Code = code;
            Message = message;
            // An explicit inner message takes precedence over the exception's own message.
            InnerMessage = innerMessage ?? (exception != null ? exception.Message : null);
            // Always records the ServiceException type name, never the type of the exception that
            // was caught.
            ExceptionType = typeof (ServiceException).ToString();
            ExceptionDetail = new ServiceExceptionDetail(Message, ExceptionType, exception, helpLink);
        }

        /// <summary>
        /// Handle exception
        /// </summary>
        /// <param name="errorCode">Error code</param>
        /// <param name="errorMessage">Error messsage</param>
        /// <param name="exception">Exception to be handled</param>
        public static ThinClientServiceException HandleException(ErrorCode errorCode, string errorMessage, Exception exception = null)
        {
            var sysException = exception;
            string innerMessage = null;

            // check whether it's a repository exception
            if (exception is Galtarix.CEBPM.DataLayer.Exceptions.RepositoryException)
            {
                // Repository exceptions hide their own detail behind the generic code name, and
                // the exception itself is passed on unchanged.
                innerMessage = ErrorCode.SYSTEM_PROBLEMS.ToString();
            }
            else if (exception != null && exception.InnerException != null && !string.IsNullOrEmpty(exception.InnerException.Message))
            {
                var innerException = exception.InnerException.Message;
                // Merges the outer and inner messages, for example "Save failed" and "Timeout"
                // become "Save failed Timeout".
                var outerException = string.IsNullOrEmpty(exception.Message) ? innerException : exception.Message + " " + innerException;
                // The replacement keeps the original inner exception but drops the outer
                // exception's type and stack trace.
                sysException = new Exception(outerException, exception.InnerException);
            }

            var se = new ServiceException(errorCode, errorMessage, sysException, innerMessage);

            return new ThinClientServiceException(se);
        }
    }
}
