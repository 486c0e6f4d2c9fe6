/*
 * Defines the exception for internal failures; every constructor hands its arguments unchanged to
 * the ApplicationException base.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// An internal failure (database, configuration, infrastructure) the user cannot act on.
    /// </summary>
    [Serializable]
    public class SystemException : ApplicationException
    {
        public SystemException()
        {
        }

        public SystemException(string message)
            : base(message)
        {
        }

        public SystemException(ErrorCode errorCode, string message, Exception innerException)
            : base(errorCode, message, innerException)
        {
        }

        /// <summary>
        /// The serialization runtime calls this to rebuild the [Serializable] exception, for
        /// example when it crosses a process boundary.
        /// </summary>
        protected SystemException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
