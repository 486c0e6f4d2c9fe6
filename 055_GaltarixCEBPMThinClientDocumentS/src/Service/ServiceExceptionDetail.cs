using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Service
{
    /// <summary>
    /// Container with additional exception info
    /// </summary>
    [DataContract]
    public class ServiceExceptionDetail
    {
        /// <summary>
        /// Help link
        /// </summary>
        [DataMember]
        public string HelpLink { get; set; }

        /// <summary>
        /// Inner exception
        /// </summary>
        public Exception InnerException { get; set; }

       /// <summary>
        /// Exception message
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Exception type
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="type">Exception type</param>
        /// <param name="exception">Exception</param>
        /// <param name="helpLink">Help link</param>
        public ServiceExceptionDetail(string message, string type, Exception exception = null, string helpLink = null)
        {
            // No copy is made; the detail holds the same exception instance that was passed in.
            Message = message;
            Type = type;
            InnerException = exception;
            HelpLink = helpLink;
        }
    }
}
