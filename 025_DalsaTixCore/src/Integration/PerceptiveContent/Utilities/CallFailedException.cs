/*
 * Wraps a failed integration server call as an exception that keeps the response, its status code
 * and its error-code header. The message comes from the server's error-message header, then the
 * caught exception's message, then a generic unknown-error string.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Constants;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
    public class CallFailedException : System.Exception
    {
        public IntegrationServerResponse<SerializedResponse> Response { get; private set; } 
        public int StatusCode { get; private set; } 
        public string ErrorCode { get; private set; } 

        /// <summary>
        /// The response must not be null, because it is read both while building the base message
        /// and in the body.
        /// </summary>
        public CallFailedException(IntegrationServerResponse<SerializedResponse> response, System.Exception exception) : 
            base(ExtractErrorMessage(response, exception))
        {
            Response = response;
            StatusCode = response.StatusCode;
            ErrorCode =  response.GetResponseHeader(PerceptiveContentConstants.ErrorCode);
        }

        public CallFailedException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        public CallFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Only this constructor and the two string-message constructors leave Response, StatusCode
        /// and ErrorCode at their defaults.
        /// </summary>
        protected CallFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        private static string ExtractErrorMessage(IntegrationServerResponse<SerializedResponse> response,System.Exception exception)
        {
            var errorMessage = response.GetResponseHeader(PerceptiveContentConstants.ErrorMessage);

            if (exception != null && !string.IsNullOrEmpty(exception.Message))
            {
                // The exception's message is used only when the header lookup returns null, so an
                // empty header value still wins.
                return errorMessage ?? exception.Message;
            }

            // Reached when no exception was given or its message is empty.
            return errorMessage ?? ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.CCUnknownError);
        }
    }
}
