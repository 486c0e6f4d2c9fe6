using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions
{
    /// <summary>
    /// Turns an error that is not yet a document services error into one with the given code.
    /// A document services error passes unchanged: the caller rethrows it.
    /// </summary>
    public static class ExceptionHandler
    {
        public static void HandleGenericException(Exception e, DSErrorCode errorCode, string userMessage = null, object[] messageArgs = null)
        {
            HandleGenericException(null, e, errorCode, userMessage, messageArgs);
        }

        /// <summary>
        /// The message, when given, replaces the error's own message in the new error.
        /// </summary>
        public static void HandleGenericException(string message, Exception e, DSErrorCode errorCode, string userMessage = null, object[] messageArgs = null)
        {
            if (e is DocumentServicesExceptionEx || e is DocumentServicesException)
            {
                return;
            }
            throw new DocumentServicesExceptionEx(errorCode, message ?? e.Message, e, messageArgs)
            {
                UserMessage = string.IsNullOrEmpty(userMessage) ? e.Message : userMessage
            };
        }
    }
}
