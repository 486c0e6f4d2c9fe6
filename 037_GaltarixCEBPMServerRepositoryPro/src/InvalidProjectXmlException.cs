namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    using System;

    using Diagnostics;

    [Serializable]
    internal class InvalidProjectXmlException : Exception
    {
        /// <summary>
        /// Every construction writes an error log entry, even if the exception is later caught and
        /// handled.
        /// </summary>
        private static readonly Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidProjectXmlException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        internal InvalidProjectXmlException(string message)
            : base(message)
        {
            // Environment.StackTrace is the stack at construction, since the exception has no
            // stack trace of its own until thrown.
            Log.LogError(
                "Invalid project xml exception: {1}{0}StackTrace: {2}",
                Environment.NewLine,
                message,
                Environment.StackTrace);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidProjectXmlException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or null if no inner exception is specified.</param>
        internal InvalidProjectXmlException(string message, Exception innerException)
            : base(message, innerException)
        {
            // Only the inner message is logged, not the inner stack trace; a null inner exception
            // logs an empty message.
            Log.LogError(
                "Invalid project xml exception: {1}{0}InnerException message: {2}{0}StackTrace: {3}",
                Environment.NewLine,
                message,
                innerException == null ? string.Empty : innerException.Message,
                Environment.StackTrace);
        }
    }
}
