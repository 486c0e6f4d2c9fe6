/*
 * HTTP method names, query string pieces, header and type names, and a default timeout for web
 * requests.
 */
namespace DalsaTix.Core.Model.Constants
{
    public static class HttpConstants
    {
        public const string GetRequestMethod = "GET";
        public const string PostRequestMethod = "POST";
        public const string DeleteRequestMethod = "DELETE";
        public const string PutRequestMethod = "POST";
        /// <summary>
        /// Query string pieces: a, =, 1, &amp;, b, =, 2 join to a=1&amp;b=2.
        /// </summary>
        public const string QueryStringEquals = "=";
        public const string QueryStringAmpersand = "&";
        public const string HttpHeaders = "HTTPHeaders";
        public const string Uri = "uri";
        public const string UriType = "System.Uri";
        public const string GetWebRequestMethodName = "GetWebRequest";
        public const string WebRequestType = "System.Net.WebRequest";
        /// <summary>
        /// Status code held as text, so it matches the string 200, not the integer.
        /// </summary>
        public const string SuccessResponseCode = "200";
        public const string UrlEncodedContentType = "application/x-www-form-urlencoded";
        public const string ApiVersionParam = "api-version";
        public const short DefaultTimeOut = 100;
    }
}
