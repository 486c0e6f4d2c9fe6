// Stands in for Katana's OWIN abstractions (Owin, Microsoft.Owin) and its OAuth 2.0 authorization
// server (Microsoft.Owin.Security.OAuth), which no registry serves. AppBuilder runs the registered
// middleware over an OWIN environment dictionary; the OAuth server middleware answers the token
// endpoint: it reads the form, asks the provider to validate the client and the token request,
// grants client_credentials (the only grant the provider here serves), issues an opaque bearer
// token, and writes the JSON reply of RFC 6749 section 5.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.OAuth;

namespace Owin
{
    /// <summary>The OWIN application pipeline being built.</summary>
    public interface IAppBuilder
    {
        /// <summary>
        /// Katana's pipeline and token endpoint, cut down to what the token endpoint needs:
        /// middleware runs in the order it was added, and each step calls next to go on. Unlike
        /// Katana, there is no authorize endpoint, no refresh token, and no access token format.
        /// The reply carries only access_token, token_type and expires_in, with none of the extra
        /// response parameters or error_uri that Katana can add.
        /// </summary>
        IDictionary<string, object> Properties { get; }

        IAppBuilder Use(object middleware, params object[] args);
    }

    /// <summary>Builds the pipeline and runs a request through it.</summary>
    public class AppBuilder : IAppBuilder
    {
        private readonly List<Func<IDictionary<string, object>, Func<Task>, Task>> middlewares = new List<Func<IDictionary<string, object>, Func<Task>, Task>>();

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        /// <summary>middleware is a Func&lt;IDictionary&lt;string, object&gt;, Func&lt;Task&gt;, Task&gt;: the environment and the next step.</summary>
        public IAppBuilder Use(object middleware, params object[] args)
        {
            // Katana's Use also accepts middleware types, with args passed to their constructors,
            // and Func<AppFunc, AppFunc> delegates. This stub accepts only the (environment, next)
            // delegate form, and it ignores args.
            var step = middleware as Func<IDictionary<string, object>, Func<Task>, Task>;
            if (step == null)
            {
                throw new ArgumentException("Unsupported middleware type.", "middleware");
            }

            this.middlewares.Add(step);
            return this;
        }

        /// <summary>Runs the request described by the OWIN environment through the middleware.</summary>
        public Task Invoke(IDictionary<string, object> environment)
        {
            return this.Run(environment, 0);
        }

        private Task Run(IDictionary<string, object> environment, int index)
        {
            if (index >= this.middlewares.Count)
            {
                return Task.FromResult(0);
            }

            return this.middlewares[index](environment, () => this.Run(environment, index + 1));
        }
    }

    public static class OAuthAuthorizationServerExtensions
    {
        /// <summary>Adds the OAuth token endpoint to the pipeline.</summary>
        public static IAppBuilder UseOAuthAuthorizationServer(this IAppBuilder app, OAuthAuthorizationServerOptions options)
        {
            var server = new OAuthAuthorizationServerMiddleware(options);
            return app.Use(new Func<IDictionary<string, object>, Func<Task>, Task>(server.Invoke));
        }
    }
}

namespace Microsoft.Owin
{
    /// <summary>A request path, starting with '/'.</summary>
    public struct PathString
    {
        public PathString(string value)
        {
            if (!string.IsNullOrEmpty(value) && value[0] != '/')
            {
                throw new ArgumentException("The path must start with '/'.", "value");
            }

            this.Value = value;
        }

        public string Value { get; }

        public bool HasValue => !string.IsNullOrEmpty(this.Value);

        public override string ToString() => this.Value ?? string.Empty;
    }

    /// <summary>The request's OWIN environment, with typed access to its entries.</summary>
    public interface IOwinContext
    {
        T Get<T>(string key);

        IOwinContext Set<T>(string key, T value);
    }

    public class OwinContext : IOwinContext
    {
        private readonly IDictionary<string, object> environment;

        public OwinContext(IDictionary<string, object> environment)
        {
            this.environment = environment;
        }

        public T Get<T>(string key)
        {
            object value;
            return this.environment.TryGetValue(key, out value) ? (T)value : default(T);
        }

        public IOwinContext Set<T>(string key, T value)
        {
            this.environment[key] = value;
            return this;
        }
    }

    /// <summary>Read-only form or query values.</summary>
    public interface IReadableStringCollection : IEnumerable<KeyValuePair<string, string[]>>
    {
        string Get(string key);
    }

    public class ReadableStringCollection : IReadableStringCollection
    {
        private readonly IDictionary<string, string[]> store;

        public ReadableStringCollection(IDictionary<string, string[]> store)
        {
            this.store = store;
        }

        /// <summary>The values of the key joined with commas; null when absent.</summary>
        public string Get(string key)
        {
            string[] values;
            return this.store.TryGetValue(key, out values) ? string.Join(",", values) : null;
        }

        public IEnumerator<KeyValuePair<string, string[]>> GetEnumerator() => this.store.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}

namespace Microsoft.Owin.Security
{
    public class AuthenticationProperties
    {
        public AuthenticationProperties() : this(null)
        {
        }

        public AuthenticationProperties(IDictionary<string, string> dictionary)
        {
            this.Dictionary = dictionary ?? new Dictionary<string, string>(StringComparer.Ordinal);
        }

        public IDictionary<string, string> Dictionary { get; }

        /// <summary>
        /// In Katana, IssuedUtc and ExpiresUtc are stored in Dictionary under ".issued" and
        /// ".expires". Here they are separate properties, so Dictionary never shows them.
        /// </summary>
        public DateTimeOffset? IssuedUtc { get; set; }

        public DateTimeOffset? ExpiresUtc { get; set; }
    }

    public class AuthenticationTicket
    {
        public AuthenticationTicket(ClaimsIdentity identity, AuthenticationProperties properties)
        {
            this.Identity = identity;
            this.Properties = properties ?? new AuthenticationProperties();
        }

        public ClaimsIdentity Identity { get; }

        public AuthenticationProperties Properties { get; }
    }
}

namespace Microsoft.Owin.Security.OAuth
{
    public class OAuthAuthorizationServerOptions
    {
        public string AuthenticationType { get; set; } = "Bearer";

        public PathString TokenEndpointPath { get; set; }

        public OAuthAuthorizationServerProvider Provider { get; set; } = new OAuthAuthorizationServerProvider();

        public TimeSpan AccessTokenExpireTimeSpan { get; set; } = TimeSpan.FromMinutes(20);

        public bool AllowInsecureHttp { get; set; }
    }

    /// <summary>The parsed body of a token request.</summary>
    public class TokenEndpointRequest
    {
        public TokenEndpointRequest(IReadableStringCollection parameters)
        {
            this.Parameters = parameters;
            this.GrantType = parameters.Get("grant_type");
        }

        public IReadableStringCollection Parameters { get; }

        public string GrantType { get; }

        public bool IsClientCredentialsGrantType => string.Equals(this.GrantType, "client_credentials", StringComparison.Ordinal);
    }

    /// <summary>State shared by the contexts: the options, the error set by the provider, whether it validated.</summary>
    public abstract class BaseValidatingContext
    {
        protected BaseValidatingContext(IOwinContext context, OAuthAuthorizationServerOptions options)
        {
            this.OwinContext = context;
            this.Options = options;
        }

        public IOwinContext OwinContext { get; }

        public OAuthAuthorizationServerOptions Options { get; }

        public bool IsValidated { get; private set; }

        public bool HasError { get; private set; }

        public string Error { get; private set; }

        public string ErrorDescription { get; private set; }

        public virtual bool Validated()
        {
            this.IsValidated = true;
            this.HasError = false;
            return true;
        }

        public void SetError(string error)
        {
            this.SetError(error, null);
        }

        public void SetError(string error, string errorDescription)
        {
            this.Error = error;
            this.ErrorDescription = errorDescription;
            this.IsValidated = false;
            this.HasError = true;
        }
    }

    public class OAuthValidateClientAuthenticationContext : BaseValidatingContext
    {
        private readonly string authorizationHeader;

        public OAuthValidateClientAuthenticationContext(IOwinContext context, OAuthAuthorizationServerOptions options, IReadableStringCollection parameters, string authorizationHeader) : base(context, options)
        {
            this.Parameters = parameters;
            this.authorizationHeader = authorizationHeader;
        }

        public IReadableStringCollection Parameters { get; }

        public string ClientId { get; private set; }

        public bool Validated(string clientId)
        {
            this.ClientId = clientId;
            return this.Validated();
        }

        /// <summary>Reads client_id and client_secret from an HTTP Basic Authorization header.</summary>
        public bool TryGetBasicCredentials(out string clientId, out string clientSecret)
        {
            clientId = null;
            clientSecret = null;
            if (this.authorizationHeader == null || !this.authorizationHeader.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            try
            {
                string text = Encoding.UTF8.GetString(Convert.FromBase64String(this.authorizationHeader.Substring(6).Trim()));
                int colon = text.IndexOf(':');
                if (colon < 0)
                {
                    return false;
                }

                clientId = Uri.UnescapeDataString(text.Substring(0, colon));
                clientSecret = Uri.UnescapeDataString(text.Substring(colon + 1));
                this.ClientId = clientId;
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>Reads client_id and client_secret from the form.</summary>
        public bool TryGetFormCredentials(out string clientId, out string clientSecret)
        {
            clientId = this.Parameters.Get("client_id");
            clientSecret = this.Parameters.Get("client_secret");
            if (string.IsNullOrEmpty(clientId))
            {
                clientId = null;
                clientSecret = null;
                return false;
            }

            this.ClientId = clientId;
            return true;
        }
    }

    public class OAuthValidateTokenRequestContext : BaseValidatingContext
    {
        public OAuthValidateTokenRequestContext(IOwinContext context, OAuthAuthorizationServerOptions options, TokenEndpointRequest tokenRequest, string clientId) : base(context, options)
        {
            this.TokenRequest = tokenRequest;
            this.ClientId = clientId;
        }

        public TokenEndpointRequest TokenRequest { get; }

        public string ClientId { get; }
    }

    public class OAuthGrantClientCredentialsContext : BaseValidatingContext
    {
        public OAuthGrantClientCredentialsContext(IOwinContext context, OAuthAuthorizationServerOptions options, string clientId, IList<string> scope) : base(context, options)
        {
            this.ClientId = clientId;
            this.Scope = scope;
        }

        public string ClientId { get; }

        public IList<string> Scope { get; }

        public AuthenticationTicket Ticket { get; private set; }

        public bool Validated(AuthenticationTicket ticket)
        {
            this.Ticket = ticket;
            return this.Validated();
        }
    }

    /// <summary>The ticket about to be issued; the provider may change its properties, such as ExpiresUtc.</summary>
    public class OAuthTokenEndpointContext
    {
        /// <summary>
        /// Unlike Katana's context, this one has no AdditionalResponseParameters. The provider's
        /// TokenEndpoint can change the ticket's properties, such as its expiry, but cannot add
        /// fields to the reply.
        /// </summary>
        public OAuthTokenEndpointContext(IOwinContext context, AuthenticationTicket ticket)
        {
            this.OwinContext = context;
            this.Properties = ticket.Properties;
        }

        public IOwinContext OwinContext { get; }

        public AuthenticationProperties Properties { get; }
    }

    public class OAuthTokenEndpointResponseContext
    {
        public OAuthTokenEndpointResponseContext(IOwinContext context, OAuthAuthorizationServerOptions options, AuthenticationTicket ticket, string accessToken)
        {
            this.OwinContext = context;
            this.Options = options;
            this.Identity = ticket.Identity;
            this.Properties = ticket.Properties;
            this.AccessToken = accessToken;
            this.TokenIssued = accessToken != null;
        }

        public IOwinContext OwinContext { get; }

        public OAuthAuthorizationServerOptions Options { get; }

        public ClaimsIdentity Identity { get; }

        public AuthenticationProperties Properties { get; }

        public string AccessToken { get; }

        public bool TokenIssued { get; }
    }

    /// <summary>The hooks of the token endpoint; by default nothing is validated.</summary>
    public class OAuthAuthorizationServerProvider
    {
        public virtual Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context) => Task.FromResult(0);

        public virtual Task ValidateTokenRequest(OAuthValidateTokenRequestContext context)
        {
            context.Validated();
            return Task.FromResult(0);
        }

        public virtual Task GrantClientCredentials(OAuthGrantClientCredentialsContext context)
        {
            context.SetError("unauthorized_client");
            return Task.FromResult(0);
        }

        public virtual Task TokenEndpoint(OAuthTokenEndpointContext context) => Task.FromResult(0);

        public virtual Task TokenEndpointResponse(OAuthTokenEndpointResponseContext context) => Task.FromResult(0);
    }

    /// <summary>The token endpoint; other paths go on to the next middleware.</summary>
    public class OAuthAuthorizationServerMiddleware
    {
        private readonly OAuthAuthorizationServerOptions options;

        public OAuthAuthorizationServerMiddleware(OAuthAuthorizationServerOptions options)
        {
            this.options = options;
        }

        public async Task Invoke(IDictionary<string, object> environment, Func<Task> next)
        {
            string path = Get<string>(environment, "owin.RequestPathBase") + Get<string>(environment, "owin.RequestPath");
            bool secure = string.Equals(Get<string>(environment, "owin.RequestScheme"), "https", StringComparison.OrdinalIgnoreCase);
            if (!string.Equals(path, this.options.TokenEndpointPath.Value, StringComparison.OrdinalIgnoreCase) || (!secure && !this.options.AllowInsecureHttp))
            {
                await next().ConfigureAwait(false);
                return;
            }

            if (!string.Equals(Get<string>(environment, "owin.RequestMethod"), "POST", StringComparison.OrdinalIgnoreCase))
            {
                Write(environment, 400, "{\"error\":\"invalid_request\"}");
                return;
            }

            var headers = Get<IDictionary<string, string[]>>(environment, "owin.RequestHeaders") ?? new Dictionary<string, string[]>();
            string body;
            // As ASP.NET's synchronization context does, the request's context is current again after each await,
            // which may go on on another thread.
            HttpContext context = HttpContext.Current;
            using (var reader = new StreamReader(Get<Stream>(environment, "owin.RequestBody") ?? Stream.Null, Encoding.UTF8))
            {
                body = await reader.ReadToEndAsync().ConfigureAwait(false);
                HttpContext.Current = context;
            }

            var form = HttpUtility.ParseQueryString(body);
            var parameters = new ReadableStringCollection(form.AllKeys.Where(k => k != null).ToDictionary(k => k, k => form.GetValues(k), StringComparer.Ordinal));
            string[] authorization;
            headers.TryGetValue("Authorization", out authorization);

            var owinContext = new OwinContext(environment);
            var clientContext = new OAuthValidateClientAuthenticationContext(owinContext, this.options, parameters, authorization == null ? null : authorization.FirstOrDefault());
            await this.options.Provider.ValidateClientAuthentication(clientContext).ConfigureAwait(false);
            HttpContext.Current = context;
            if (!clientContext.IsValidated)
            {
                WriteError(environment, clientContext.Error ?? "invalid_client", clientContext.ErrorDescription);
                return;
            }

            var tokenRequest = new TokenEndpointRequest(parameters);
            var requestContext = new OAuthValidateTokenRequestContext(owinContext, this.options, tokenRequest, clientContext.ClientId);
            await this.options.Provider.ValidateTokenRequest(requestContext).ConfigureAwait(false);
            HttpContext.Current = context;
            if (!requestContext.IsValidated)
            {
                WriteError(environment, requestContext.Error ?? "invalid_request", requestContext.ErrorDescription);
                return;
            }

            // Katana also serves the password, authorization_code and refresh_token grants, as
            // well as custom grants. Here, any grant type other than client_credentials gets
            // unsupported_grant_type, even after the provider has validated the request.
            if (!tokenRequest.IsClientCredentialsGrantType)
            {
                WriteError(environment, "unsupported_grant_type", null);
                return;
            }

            string scope = parameters.Get("scope");
            var grantContext = new OAuthGrantClientCredentialsContext(owinContext, this.options, clientContext.ClientId, scope == null ? new List<string>() : scope.Split(' ').ToList());
            await this.options.Provider.GrantClientCredentials(grantContext).ConfigureAwait(false);
            HttpContext.Current = context;
            if (!grantContext.IsValidated || grantContext.Ticket == null)
            {
                WriteError(environment, grantContext.Error ?? "invalid_grant", grantContext.ErrorDescription);
                return;
            }

            // As Katana does, the ticket gets the configured lifetime, and the provider's TokenEndpoint may then change
            // its expiry for this request.
            AuthenticationTicket ticket = grantContext.Ticket;
            ticket.Properties.IssuedUtc = DateTimeOffset.UtcNow;
            ticket.Properties.ExpiresUtc = ticket.Properties.IssuedUtc.Value.Add(this.options.AccessTokenExpireTimeSpan);
            await this.options.Provider.TokenEndpoint(new OAuthTokenEndpointContext(owinContext, ticket)).ConfigureAwait(false);
            HttpContext.Current = context;

            // Katana's access token is the ticket protected by AccessTokenFormat, which bearer
            // authentication can read back into the identity. This token is 32 random bytes in
            // unpadded base64url, 43 characters long. It is stored nowhere, so nothing can map it
            // back to the ticket.
            byte[] random = new byte[32];
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(random);
            }

            string accessToken = Convert.ToBase64String(random).TrimEnd('=').Replace('+', '-').Replace('/', '_');

            await this.options.Provider.TokenEndpointResponse(new OAuthTokenEndpointResponseContext(owinContext, this.options, ticket, accessToken)).ConfigureAwait(false);

            Write(environment, 200, string.Format(
                CultureInfo.InvariantCulture,
                "{{\"access_token\":\"{0}\",\"token_type\":\"bearer\",\"expires_in\":{1}}}",
                accessToken,
                (long)(ticket.Properties.ExpiresUtc.Value - ticket.Properties.IssuedUtc.Value).TotalSeconds));
        }

        private static void WriteError(IDictionary<string, object> environment, string error, string description)
        {
            string json = description == null
                ? string.Format(CultureInfo.InvariantCulture, "{{\"error\":\"{0}\"}}", HttpUtility.JavaScriptStringEncode(error))
                : string.Format(CultureInfo.InvariantCulture, "{{\"error\":\"{0}\",\"error_description\":\"{1}\"}}", HttpUtility.JavaScriptStringEncode(error), HttpUtility.JavaScriptStringEncode(description));
            Write(environment, 400, json);
        }

        private static void Write(IDictionary<string, object> environment, int status, string json)
        {
            environment["owin.ResponseStatusCode"] = status;
            var headers = Get<IDictionary<string, string[]>>(environment, "owin.ResponseHeaders");
            if (headers != null)
            {
                headers["Content-Type"] = new[] { "application/json;charset=UTF-8" };
                headers["Cache-Control"] = new[] { "no-cache" };
            }

            byte[] bytes = Encoding.UTF8.GetBytes(json);
            var output = Get<Stream>(environment, "owin.ResponseBody");
            if (output != null)
            {
                output.Write(bytes, 0, bytes.Length);
            }
        }

        private static T Get<T>(IDictionary<string, object> environment, string key) where T : class
        {
            object value;
            return environment.TryGetValue(key, out value) ? value as T : null;
        }
    }
}
