using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common
{
    /// <summary>
    /// This exception is raised when Project Service returns an error.
    /// </summary>
    [Serializable]
    public class ProjectServiceException : Exception
    {
        /// <summary>
        /// This type uses its own logger, unlike the siblings that borrow CPUServerException's.
        /// </summary>
        private static readonly Logger Logger = Logger.GetAssemblyLogger<ProjectServiceException>();

        /// <summary>
        /// Initializes ProjectServiceException.
        /// </summary>
        public ProjectServiceException()
        {
            // The warning is written at construction, so it appears even when the exception is
            // created but never thrown.
            Logger.LogWarning("Unknown ProjectServiceException");
        }

        /// <summary>
        /// Initializes ProjectServiceException with message
        /// </summary>
        /// <param name="message">Message</param>
        public ProjectServiceException(string message)
            : base(message)
        {
            // The message is logged as given; a null message is passed straight to the logger.
            Logger.LogWarning("ProjectServiceException: {0}", message);
        }

        /// <summary>
        /// Initializes ProjectServiceException with message and inner exception message
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="innerException">Inner exception</param>
        public ProjectServiceException(string message, Exception innerException)
            :
            base(message, innerException)
        {
            // innerException.Message is read without a null check, so a null inner exception
            // throws NullReferenceException during construction and no ProjectServiceException is
            // produced.
            Logger.LogWarning(
                "ProjectServiceException: {0}. Inner message: {1}",
                message,
                innerException.Message);
        }

        /// <summary>
        /// Serialize ProjectServiceException
        /// </summary>
        /// <param name="info">Info</param>
        /// <param name="context">Context</param>
        [NCoverExclude]
        protected ProjectServiceException(SerializationInfo info, StreamingContext context)
            :
                base(info, context)
        {
        }
    }
}
