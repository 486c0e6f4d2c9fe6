/*
 * Requests an OAuth 2.0 access token from a configured token endpoint. GenerateAccessToken appends
 * query parameters to the URL and collects headers (Basic credentials when that method is set,
 * then custom headers). It then builds a form body from the grant parameters, the
 * client-authentication parameters and finally the configured extra parameters. The POST runs
 * through ProcessRequest, which retries with a fresh copy of the request and deserializes the JSON
 * reply. A WebException is turned into configuration-error text and rethrown as a user exception,
 * so the method returns a token only on success.
 */
namespace DalsaTix.Core.Integration.OAuth
{
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Http;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.OAuthServer;
    using DalsaTix.Core.Model.References.WebServices;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Web;

    /// <summary>
    /// Helper class to communicate with OAuth 2.0 server
    /// </summary>
    public class OAuthServerCommunicator
    {
        /// <summary>
        /// Generate access token
        /// </summary>
        /// <param name="oAuthServer">OAuth server object</param>
        /// <param name="refreshAccessToken">Boolean value to indicate whether to request server to refresh the access token</param>
        /// <param name="configurationError">Error encountered while requesting token</param>
        /// <returns>Access token info structure</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public AccessTokenInfo GenerateAccessToken(OAuthServer oAuthServer, bool refreshAccessToken, out string configurationError)
        {
            ArgumentValidator.ValidateForNotNull(nameof(oAuthServer), oAuthServer);

            AccessTokenInfo accessTokenInfo = new AccessTokenInfo();
            configurationError = null;
            string tokenUrl = oAuthServer.Identity.AccessTokenUrl;
            // Values are URL-encoded and names are not; a null value is sent as empty. For
            // example, the name "a" with value "x y" becomes "a=x+y".
            string queryParams = string.Join("&", oAuthServer.Settings.QueryParameters.Select(x => x.Name + "=" + HttpUtility.UrlEncode(x.Value ?? string.Empty)));
            if (!string.IsNullOrEmpty(queryParams))
            {
                // Uses "?" when the URL has no query yet and "&" otherwise, so "/token?x=1" plus
                // "b=2" becomes "/token?x=1&b=2".
                tokenUrl += tokenUrl.IndexOf("?", StringComparison.OrdinalIgnoreCase) == -1 ? "?" : "&";
                tokenUrl += queryParams;
            }

            NameValuePairCollection headers = new NameValuePairCollection();
            if (oAuthServer.Settings.AuthenticationMethodType == OAuthAuthenticationMethodType.SecretUsingBasicAuthentication)
            {
                // The credentials are "id:secret" in ASCII without URL-encoding first; ASCII
                // encoding turns any non-ASCII character into '?'.
                byte[] clientCredentials = Encoding.ASCII.GetBytes(oAuthServer.Settings.ClientId + ":" + oAuthServer.Settings.ClientSecret);
                headers.Add(new NameValuePair("Authorization", string.Format(CultureInfo.InvariantCulture, "Basic {0}", Convert.ToBase64String(clientCredentials))));
            }

            if (oAuthServer.Settings.CustomHeaders != null)
            {
                foreach (HttpHeader header in oAuthServer.Settings.CustomHeaders)
                {
                    headers.Add(new NameValuePair(header.Name, header.Value));
                }
            }

            NameValuePairCollection postParams = new NameValuePairCollection();
            // Grant and client-authentication parameters go first and the configured ones are
            // appended after them, so a duplicate name is sent twice rather than replaced.
            this.AddPostParamsForTokenRequest(oAuthServer, postParams, refreshAccessToken);

            postParams.AddRange(oAuthServer.Settings.PostParameters);

            // Body values use the same encoding rule as the query parameters.
            string postParamsString = string.Join("&", postParams.Select(x => x.Name + "=" + HttpUtility.UrlEncode(x.Value ?? string.Empty)));

            byte[] postData = Encoding.UTF8.GetBytes(postParamsString);
            HttpWebRequest webRequest = WebRequest.Create(new Uri(tokenUrl)) as HttpWebRequest;
            webRequest.Method = "POST";
            webRequest.Accept = "application/json";
            webRequest.ContentType = "application/x-www-form-urlencoded";
            // ContentLength is the UTF-8 byte count, and it must equal the bytes ProcessRequest
            // writes on every attempt.
            webRequest.ContentLength = postData.Length;
            HttpUtilities.SetHttpRequestLimit(ref webRequest);
            // Headers.Add throws for restricted names such as Content-Type, so those cannot be
            // supplied as custom headers.
            headers.ForEach(x => webRequest.Headers.Add(x.Name, x.Value));

            try
            {
                // Only WebException is caught below; any other exception from the request or the
                // deserialization reaches the caller unchanged.
                accessTokenInfo = this.ProcessRequest<AccessTokenInfo>(webRequest, postData, oAuthServer.Settings.MaxRetryAttempts);
            }
            catch (WebException webEx)
            {
                if (webRequest != null)
                {
                    webRequest.Abort();
                }

                // ProcessWebException always throws, so the return below is reached only after a
                // successful response.
                this.ProcessWebException(webEx, out configurationError);
            }

            return accessTokenInfo;
        }

        private void AddPostParamsForTokenRequest(OAuthServer oAuthServer, NameValuePairCollection postParams, bool refreshAccessToken)
        {
            this.AddGrantParamsForTokenRequest(oAuthServer, postParams, refreshAccessToken);
            this.AddPostParamsForAuthenticationMethod(oAuthServer, postParams);
        }

        private void AddGrantParamsForTokenRequest(OAuthServer oAuthServer, NameValuePairCollection postParams, bool refreshAccessToken)
        {
            // The refresh grant needs the refresh flag and server support together; when refresh
            // is asked for but not supported, the configured grant type is used.
            if (refreshAccessToken && oAuthServer.Settings.SupportsRefreshToken)
            {
                postParams.Add(new NameValuePair("grant_type", "refresh_token"));
                postParams.Add(new NameValuePair("refresh_token", oAuthServer.AccessTokenInfo.RefreshToken));
            }
            else
            {
                string grantTypeString = string.Empty;
                switch (oAuthServer.Settings.GrantType)
                {
                    case OAuthGrantType.AuthorizationCode:
                        grantTypeString = "authorization_code";
                        break;
                    case OAuthGrantType.ClientCredentials:
                        grantTypeString = "client_credentials";
                        break;
                    case OAuthGrantType.ResourceOwnerPassword:
                        grantTypeString = "password";
                        break;
                }

                // A grant type outside the three cases is sent as an empty grant_type.
                postParams.Add(new NameValuePair("grant_type", grantTypeString));

                if (oAuthServer.Settings.IncludeScopeInTokenRequest)
                {
                    postParams.Add(new NameValuePair("scope", oAuthServer.Settings.AccessScope));
                }

                if (oAuthServer.Settings.GrantType == OAuthGrantType.AuthorizationCode)
                {
                    if (oAuthServer.Settings.IncludeRedirectUrlInTokenRequest)
                    {
                        postParams.Add(new NameValuePair("redirect_uri", oAuthServer.Settings.RedirectUrl));
                    }

                    // The code and the PKCE verifier come from the OAuthServer instance rather
                    // than Settings, so they must be set before an authorization-code request.
                    postParams.Add(new NameValuePair("code", oAuthServer.AuthorizationCode));

                    if (oAuthServer.Settings.UsePKCE)
                    {
                        postParams.Add(new NameValuePair("code_verifier", oAuthServer.CodeVerifier));
                    }
                }
                else if (oAuthServer.Settings.GrantType == OAuthGrantType.ResourceOwnerPassword)
                {
                    postParams.Add(new NameValuePair("username", oAuthServer.Settings.ResourceOwnerName));
                    postParams.Add(new NameValuePair("password", oAuthServer.Settings.ResourceOwnerPassword));
                }
            }
        }

        private void AddPostParamsForAuthenticationMethod(OAuthServer oAuthServer, NameValuePairCollection postParams)
        {
            // The body parameters depend on the method type; Basic authentication adds nothing
            // here because it goes in the Authorization header instead.
            if (oAuthServer.Settings.AuthenticationMethodType == OAuthAuthenticationMethodType.SecretInPostBody)
            {
                postParams.Add(new NameValuePair("client_id", oAuthServer.Settings.ClientId));
                postParams.Add(new NameValuePair("client_secret", oAuthServer.Settings.ClientSecret));
            }

            if (oAuthServer.Settings.AuthenticationMethodType == OAuthAuthenticationMethodType.SharedSecretKeyJWT)
            {
                postParams.Add(new NameValuePair("client_assertion_type", "urn:ietf:params:oauth:client-assertion-type:jwt-bearer"));
                // A new assertion with fresh iat and exp is signed for each token request; retries
                // resend the same body and therefore the same assertion.
                string assertion = new AssertionHelper().GetSignedClientAssertionUsingClientSecret(oAuthServer);
                postParams.Add(new NameValuePair("client_assertion", assertion));
            }

            if (oAuthServer.Settings.AuthenticationMethodType == OAuthAuthenticationMethodType.PrivateKeyJWT)
            {
                postParams.Add(new NameValuePair("client_assertion_type", "urn:ietf:params:oauth:client-assertion-type:jwt-bearer"));
                string assertion = new AssertionHelper().GetSignedClientAssertionUsingCertificate(oAuthServer);
                postParams.Add(new NameValuePair("client_assertion", assertion));
            }
        }

        private T ProcessRequest<T>(HttpWebRequest request, byte[] postData, short retryCount)
        {
            T responseObject = default(T);

            // Every retry writes the same body. A request whose stream was already sent cannot be
            // reused, so each retry sends a new copy of the original HttpWebRequest.
            HttpWebRequest currentRequest = null;
            RetryHandler.ExecuteAction(() =>
            {
                // The first attempt uses the caller's request and later attempts use clones;
                // currentRequest is captured by the lambda, so its value carries across attempts.
                currentRequest = currentRequest == null ? request : CloneRequest(request);

                using (var stream = currentRequest.GetRequestStream())
                {
                    // The body is written on each attempt, because a clone starts with an empty
                    // request stream.
                    stream.Write(postData, 0, postData.Length);
                }

                using (var webResponse = (HttpWebResponse)currentRequest.GetResponse())
                {
                    // A non-success status makes GetResponse throw a WebException, which
                    // GenerateAccessToken handles after RetryHandler gives up.
                    responseObject = this.ReadResponse<T>(webResponse);
                }
            }, RetryType.OAuth, retryCount);

            return responseObject;
        }

        private static HttpWebRequest CloneRequest(HttpWebRequest source)
        {
            HttpWebRequest clone = WebRequest.Create(source.RequestUri) as HttpWebRequest;
            clone.Method = source.Method;
            clone.Accept = source.Accept;
            clone.ContentType = source.ContentType;
            // Accept, Content-Type and Content-Length are copied through their properties;
            // IsRestricted keeps them and other restricted names out of the header loop, where Add
            // would throw.
            clone.ContentLength = source.ContentLength;
            HttpUtilities.SetHttpRequestLimit(ref clone);
            foreach (string name in source.Headers.AllKeys)
            {
                if (!WebHeaderCollection.IsRestricted(name))
                {
                    clone.Headers.Add(name, source.Headers[name]);
                }
            }

            return clone;
        }

        private void ProcessWebException(WebException webEx, out string configurationError)
        {
            ExceptionHandler.ProcessException(webEx);
            AccessTokenErrorInfo accessTokenError = null;
            // The server's error body is read only for 400 and 401 responses; other statuses fall
            // back to the exception's message.
            if (webEx.Response is HttpWebResponse)
            {
                if (((HttpWebResponse)webEx.Response).StatusCode == HttpStatusCode.BadRequest ||
                    ((HttpWebResponse)webEx.Response).StatusCode == HttpStatusCode.Unauthorized)
                {
                    try
                    {
                        // A body that is not valid JSON leaves accessTokenError null, so the plain
                        // exception message is used.
                        accessTokenError = this.ReadResponse<AccessTokenErrorInfo>(webEx.Response);
                    }
                    catch (JsonException)
                    {
                        // ignoring json exception while deserializing failure response body
                    }
                }
            }

            // The formatted server error is used only when the response included a non-empty
            // "error" value.
            string errorMessage = accessTokenError != null && !string.IsNullOrEmpty(accessTokenError.Error) ? Strings.GetString(StringName.OAuthAccessTokenErrorResponse, accessTokenError.Error, accessTokenError.ErrorDescription) : webEx.Message;
            // A connection failure gives an empty configuration error and any other failure gives
            // the message; the value stays null only on success.
            configurationError = HttpUtilities.IsConnectionException(webEx) ? string.Empty : errorMessage;

            throw ExceptionHandler.CreateUserExceptionWithErrorMessage(
                ErrorCode.OAuthExternalClientTokenGenerationFailure,
                webEx,
                errorMessage);
        }

        private T ReadResponse<T>(WebResponse response)
        {
            string responseString = string.Empty;
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                responseString = reader.ReadToEnd();
            }

            // The body is always decoded as UTF-8, whatever charset the response declares.
            return JsonConvert.DeserializeObject<T>(responseString);
        }
    }
}
