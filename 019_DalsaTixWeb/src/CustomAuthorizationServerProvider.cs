/*
 * Implements an OWIN OAuth authorization server provider that issues access tokens only for the
 * client-credentials grant. Client authentication takes one of two paths: a JWT bearer client
 * assertion, or a client id and secret from the Basic header or form body. Both paths look the
 * client up through the core OAuth service. On the secret path, a successful check stores the
 * client's token lifetime in the OWIN context. TokenEndpoint then uses that lifetime to set the
 * ticket expiry, and TokenEndpointResponse uses it for the expiration recorded with the issued
 * token. This only works because client authentication runs before those two callbacks in the same
 * request.
 */
using DalsaTix.Core.Integration.OAuth;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Integration.Common.ErrorHandling;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Security.Claims;
using Agility.Common.Validation;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.OAuth;

namespace DalsaTix.Web
{
    public class CustomAuthorizationServerProvider : OAuthAuthorizationServerProvider
    {
        /// <summary>
        /// OWIN environment key that carries the per-client lifetime between callbacks of one
        /// request; only ValidateClientCredentials writes it.
        /// </summary>
        private const string AccessTokenLifetimeKey = "dalsatix.AccessTokenLifetime";

        public override Task TokenEndpoint(OAuthTokenEndpointContext context)
        {
            ArgumentValidator.ValidateForNotNull(nameof(context), context);

            // The value is null when ValidateClientCredentials did not store it, as on the
            // assertion path; ExpiresUtc is then left alone.
            TimeSpan? lifetime = context.OwinContext.Get<TimeSpan?>(AccessTokenLifetimeKey);
            if (lifetime.HasValue)
            {
                // Expiry is the issue time, or now if none is set, plus the lifetime; for example,
                // issued at 10:00 with a 30-minute lifetime gives an expiry of 10:30.
                context.Properties.ExpiresUtc = (context.Properties.IssuedUtc ?? DateTimeOffset.UtcNow).Add(lifetime.Value);
            }

            return base.TokenEndpoint(context);
        }

        public override async Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context)
        {
            ArgumentValidator.ValidateForNotNull(nameof(context), context);

            // The base call runs first, then one authentication path is chosen.
            await base.ValidateClientAuthentication(context);

            // The assertion path is taken only when an assertion is present and its type is
            // exactly the JWT bearer URN. Any other request, including one whose assertion has a
            // different type, goes to the secret check.
            if (!string.IsNullOrEmpty(context.Parameters.Get("client_assertion")) &&
                context.Parameters.Get("client_assertion_type") == "urn:ietf:params:oauth:client-assertion-type:jwt-bearer")
            {
                this.ValidateClientAssertion(context);
            }
            else
            {
                this.ValidateClientCredentials(context);
            }
        }

        public override Task GrantClientCredentials(OAuthGrantClientCredentialsContext context)
        {
            ArgumentValidator.ValidateForNotNull(nameof(context), context);

            // The client_id stored here is what TokenEndpointResponse later reads from
            // Properties.Dictionary.
            AuthenticationProperties properties = new AuthenticationProperties(
                new Dictionary<string, string>()
                {
                    { "client_id", context.ClientId }
                });

            // The identity carries only the authentication type and no claims.
            AuthenticationTicket ticket = new AuthenticationTicket(new ClaimsIdentity(context.Options.AuthenticationType), properties);

            context.Validated(ticket);

            return Task.CompletedTask;
        }

        public override Task TokenEndpointResponse(OAuthTokenEndpointResponseContext context)
        {
            ArgumentValidator.ValidateForNotNull(nameof(context), context);

            // The token is recorded only when one was actually issued.
            if (context.TokenIssued)
            {
                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IOAuthServerService> factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                {
                    // An empty certificate byte array means no client certificate was presented,
                    // so the thumbprint stays null.
                    bool isMutualAuthSSL = HttpContext.Current.Request.ClientCertificate.Certificate.Length == 0 ? false : true;

                    string certificateThumbprint = null;
                    if (isMutualAuthSSL)
                    {
                        using (X509Certificate2 certificate = new X509Certificate2(HttpContext.Current.Request.ClientCertificate.Certificate))
                        {
                            certificateThumbprint = certificate.Thumbprint;
                        }
                    }

                    // Uses the local clock. It falls back to the server's
                    // AccessTokenExpireTimeSpan when no per-client lifetime was stored.
                    DateTime expirationTime = DateTime.Now.Add(context.OwinContext.Get<TimeSpan?>(AccessTokenLifetimeKey) ?? context.Options.AccessTokenExpireTimeSpan);

                    // Persists the token with its expiration, the client id and any certificate
                    // thumbprint through the core OAuth service.
                    factory.CreateChannel().AddClientAccessToken(GlobalSettings.SystemSessionId, context.AccessToken, expirationTime, context.Properties.Dictionary["client_id"], certificateThumbprint);
                }
            }

            return base.TokenEndpointResponse(context);
        }

        public override async Task ValidateTokenRequest(OAuthValidateTokenRequestContext context)
        {
            ArgumentValidator.ValidateForNotNull(nameof(context), context);

            await base.ValidateTokenRequest(context);

            // Every grant type other than client credentials is rejected with invalid_grant.
            if (!context.TokenRequest.IsClientCredentialsGrantType)
            {
                context.SetError("invalid_grant", ErrorStrings.GetErrorString(ErrorCode.OAuthGrantTypeInvalid));
            }
        }

        private void ValidateClientCredentials(OAuthValidateClientAuthenticationContext context)
        {
            string clientId;
            string clientSecret = String.Empty;

            // Tries the Basic authorization header first and falls back to the form fields; if
            // neither yields credentials, the client is rejected.
            if (!context.TryGetBasicCredentials(out clientId, out clientSecret) && !context.TryGetFormCredentials(out clientId, out clientSecret))
            {
                context.SetError("invalid_client", ErrorStrings.GetErrorString(ErrorCode.OAuthClientAuthenticationInvalidClientCredentials));

                return;
            }

            // Credentials that were found but are empty are also rejected.
            if (string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(clientSecret))
            {
                context.SetError("invalid_client", ErrorStrings.GetErrorString(ErrorCode.OAuthClientAuthenticationInvalidClientCredentials));

                return;
            }

            OAuthClient client = null;

            try
            {
                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IOAuthServerService> factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                {
                    client = factory.CreateChannel().GetClient(GlobalSettings.SystemSessionId, clientId);
                }
            }
            catch (Exception exn)
            {
                // A lookup failure is reported with the exception message as the error
                // description.
                context.SetError("invalid_client", exn.Message);

                return;
            }

            // Clients configured for assertion authentication cannot authenticate with a secret.
            if (client.Settings.AuthenticationMethodType == OAuthClientAuthenticationMethodType.ClientAssertion)
            {
                context.SetError("invalid_client", string.Format(CultureInfo.InvariantCulture, ErrorStringResources.OAuthClientInvalidClientAssertion, string.Empty));

                return;
            }

            // Compares the stored secret to the supplied one with ordinary string equality.
            if (client.ClientSecret != clientSecret)
            {
                context.SetError("invalid_client", ErrorStrings.GetErrorString(ErrorCode.OAuthClientAuthenticationInvalidClientCredentials));

                return;
            }

            // Sets the token lifetime from the client record for this request, for example 30 minutes;
            // TokenEndpoint and TokenEndpointResponse later read this value.
            context.OwinContext.Set<TimeSpan?>(AccessTokenLifetimeKey, TimeSpan.FromMinutes(client.AccessTokenValidityDurationInMin));

            // Marks the client as authenticated, which lets the token request proceed to
            // GrantClientCredentials.
            context.Validated(clientId);
        }

        private void ValidateClientAssertion(OAuthValidateClientAuthenticationContext context)
        {
            string clientId = string.Empty;

            try
            {
                //Get Subject from Assertion
                string assertion = context.Parameters.Get("client_assertion");
                // The client id is read from the JWT subject before the signature is checked, and
                // the client lookup uses that subject.
                clientId = AssertionHelper.GetSubjectFromJwtAssertion(assertion);

                //Get OAuth Client
                OAuthClient client = null;

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IOAuthServerService> factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                {
                    client = factory.CreateChannel().GetClient(GlobalSettings.SystemSessionId, clientId);
                }

                // The settings decide which key material is passed on. The shared secret is passed
                // only for the SharedSecret method, the JWK set only for JSONWebKey, and the
                // non-empty certificates only for CertificatePublicKey; the other key arguments
                // are empty or null.
                OAuthClientAssertionSettings clientAssertionSettings = client.Settings.AssertionSettings;

                //Validate Assertion
                AssertionHelper.ValidateJwtAssertion(
                    assertion,
                    clientAssertionSettings.Issuer,
                    clientAssertionSettings.Audience,
                    0,
                    clientAssertionSettings.SignatureVerificationMethodType == AssertionSignatureMethodType.SharedSecret ? clientAssertionSettings.SharedSecret : string.Empty,
                    clientAssertionSettings.PublicKeyType == AssertionPublicKeyType.JSONWebKey ? clientAssertionSettings.JSONWebKeySet : string.Empty,
                    clientAssertionSettings.PublicKeyType == AssertionPublicKeyType.CertificatePublicKey ? clientAssertionSettings.Certificates.Where(x => !string.IsNullOrEmpty(x)) : null);
            }
            catch (Exception exn)
            {
                // Any failure in subject extraction, lookup or validation becomes invalid_client,
                // with the exception message placed into the resource string.
                context.SetError("invalid_client", string.Format(CultureInfo.InvariantCulture, ErrorStringResources.OAuthClientInvalidClientAssertion, exn.Message));

                return;
            }

            // Reached only when validation did not throw. No lifetime is stored here, so token
            // expiry falls back to the server defaults.
            context.Validated(clientId);
        }
    }
}
