/*
 * Turns an HTTP status code from the AI service into a user exception built by
 * ExceptionHandler.CreateUserException. Each handled status maps to one ErrorCode, and the checks
 * run in a fixed order. Any status not listed, including success codes, returns without throwing.
 */
using System.Net;
using System.Net.NetworkInformation;
using DalsaTix.Core.Model;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Integration.AI
{
    public static class AIErrorHandler
    {
        #region Public Methods

        /// <summary>
        /// Processes the status code and may throw the specific user exception.
        /// </summary>
        /// <param name="statusCode">AI service status code</param>
        public static void ProcessStatusCode(HttpStatusCode statusCode)
        {
            // Status 429 (Too Many Requests) is matched through an int cast instead of an
            // HttpStatusCode member, and it maps to the rate-limit error code.
            int rateLimitErrorCode = 429;
            if ((int)statusCode == rateLimitErrorCode)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorProcessingRateLimitOnNaasTimeExceeded, null);
            }

            if (statusCode == HttpStatusCode.ServiceUnavailable)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorProcessingTfmAssistantCreditCardExpired, null);
            }

            // 502 and 504 share one error code.
            if (statusCode == HttpStatusCode.BadGateway || statusCode == HttpStatusCode.GatewayTimeout)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorProcessingUnableToConnectToNaasSite, null);
            }

            if (statusCode == HttpStatusCode.RequestTimeout)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorProcessingLinkProxyTimedOut, null);
            }

            // 409 is the last case, so other error statuses such as 500 or 404 are not reported by
            // this method.
            if (statusCode == HttpStatusCode.Conflict)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorProcessingAIRequestConflict, null);
            }      

        }

        #endregion
    }
}
