namespace DalsaTix.Core.Model.OpenAPI
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The exception that the clients generated for OpenAPI services throw when a call does not succeed
    /// (their ExceptionClass): it keeps the HTTP status code, the response body and its headers.
    /// </summary>
    [Serializable]
    public class OpenApiException : Exception
    {
        public OpenApiException(string message, int statusCode, string response, IReadOnlyDictionary<string, IEnumerable<string>> headers, Exception innerException)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + (response == null ? "(null)" : response.Substring(0, response.Length >= 512 ? 512 : response.Length)), innerException)
        {
            this.StatusCode = statusCode;
            this.Response = response;
            this.Headers = headers;
        }

        /// <summary>Gets the HTTP status code of the response.</summary>
        public int StatusCode { get; private set; }

        /// <summary>Gets the response body.</summary>
        public string Response { get; private set; }

        /// <summary>Gets the response headers.</summary>
        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; private set; }

        public override string ToString()
        {
            return string.Format("HTTP Response: \n\n{0}\n\n{1}", this.Response, base.ToString());
        }
    }

    /// <summary>
    /// The exception of a generated OpenAPI client for a response that the service describes, with its deserialized result.
    /// </summary>
    [Serializable]
    public class OpenApiException<TResult> : OpenApiException
    {
        public OpenApiException(string message, int statusCode, string response, IReadOnlyDictionary<string, IEnumerable<string>> headers, TResult result, Exception innerException)
            : base(message, statusCode, response, headers, innerException)
        {
            this.Result = result;
        }

        /// <summary>Gets the deserialized response.</summary>
        public TResult Result { get; private set; }
    }
}
