using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Base of the SDK REST controllers: reads the caller's key from the request headers and turns
    /// results and exceptions into JSON responses.
    /// </summary>
    public abstract class BaseApiController : ApiController
    {
        /// <summary>
        /// 200 with the object as JSON; with useJsonFormatter false the body is formatted by the
        /// formatter the request negotiates.
        /// </summary>
        protected HttpResponseMessage CreateResponse<T>(T messageObject, bool useJsonFormatter = true)
        {
            if (!useJsonFormatter && this.Request != null)
            {
                return this.Request.CreateResponse(HttpStatusCode.OK, messageObject);
            }

            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ObjectContent<T>(messageObject, new JsonMediaTypeFormatter()) };
        }

        /// <summary>
        /// The given status with the object as JSON.
        /// </summary>
        protected HttpResponseMessage CreateResponseWithStatus(object messageObject, HttpStatusCode statusCode = HttpStatusCode.OK)
        {
            return new HttpResponseMessage(statusCode) { Content = new ObjectContent<object>(messageObject, new JsonMediaTypeFormatter()) };
        }

        /// <summary>
        /// 400 with the errors of the model state.
        /// </summary>
        protected HttpResponseMessage CreateErrorResponse()
        {
            return this.Request.CreateErrorResponse(HttpStatusCode.BadRequest, this.ModelState);
        }

        /// <summary>
        /// The exception as an <see cref="ApplicationError"/>: 403 for session and access errors,
        /// 400 for the other user errors, 500 for everything else.
        /// </summary>
        protected HttpResponseMessage CreateErrorResponse(Exception exception)
        {
            ExceptionHandler.LogException(exception);
            ErrorCode errorCode = ExceptionHandler.GetErrorCode(exception);
            HttpStatusCode statusCode;
            if (errorCode == ErrorCode.InvalidSession || errorCode == ErrorCode.InvalidSessionId || errorCode == ErrorCode.AccessDenied)
            {
                statusCode = HttpStatusCode.Forbidden;
            }
            else if (exception is UserException || (errorCode != ErrorCode.None && errorCode != ErrorCode.ServerSystemError) || exception is ArgumentException)
            {
                statusCode = HttpStatusCode.BadRequest;
            }
            else
            {
                statusCode = HttpStatusCode.InternalServerError;
            }

            var error = new ApplicationError { ErrorCode = (int)errorCode, ErrorMessage = ExceptionHandler.GetMessageTextBasedOnExceptionType(exception) };
            return new HttpResponseMessage(statusCode) { Content = new ObjectContent<ApplicationError>(error, new JsonMediaTypeFormatter()) };
        }

        /// <summary>
        /// The key the caller sends in the named header (a session id, or an access token after the
        /// "Bearer" scheme); a missing header is a user error.
        /// </summary>
        protected string RetrieveApiKeyFromHeader(string headerName)
        {
            string value = this.RetrieveCustomHeaderValue(headerName);
            if (string.IsNullOrEmpty(value))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId, null);
            }

            const string bearer = "Bearer ";
            return value.StartsWith(bearer, StringComparison.OrdinalIgnoreCase) ? value.Substring(bearer.Length).Trim() : value.Trim();
        }

        /// <summary>
        /// The first value of the named request header; null when it is absent.
        /// </summary>
        protected string RetrieveCustomHeaderValue(string headerName)
        {
            IEnumerable<string> values;
            if (this.Request == null || !this.Request.Headers.TryGetValues(headerName, out values))
            {
                return null;
            }

            return values.FirstOrDefault();
        }

        /// <summary>
        /// The cloud OCR services answer only on a deployment in cloud OCR mode.
        /// </summary>
        protected void ThrowIfRequestedFromNonOCR()
        {
            if (!ApplicationSettings.IsInCloudOCRMode)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ServiceIsNotPermitted, null);
            }
        }
    }
}
