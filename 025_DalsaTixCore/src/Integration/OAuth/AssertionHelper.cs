/*
 * Builds signed JWT client assertions and reads or validates JWT assertions it receives. The
 * certificate path builds the header and claims JSON by hand, base64-encodes each part (URL-safe
 * only when the setting asks for it) and signs with RS256 using an XML RSA private key. The secret
 * path gives the same claims to JwtSecurityTokenHandler with an HS256 key made from the client
 * secret. Both paths take their claims from GetClaims, which sets iat and nbf to now and exp a
 * configured number of minutes later. The static side parses tokens without checks, or validates
 * issuer, audience, lifetime and signature and then limits the exp-to-iat span, logging and
 * wrapping any failure.
 */
namespace DalsaTix.Core.Integration.OAuth
{
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.OAuthServer;
    using DalsaTix.Integration.Common.ErrorHandling;
    using Microsoft.IdentityModel.Tokens;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IdentityModel.Tokens.Jwt;
    using System.Linq;
    using System.Security.Claims;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Class to generate signed JWT
    /// </summary>
    public class AssertionHelper
    {
        /// <summary>
        /// Gets signed client assertion
        /// </summary>
        /// <param name="oAuthServer">Instance of OAuth Server to generate signed JWT</param>
        /// <returns>Signed client assertion</returns>
        public string GetSignedClientAssertionUsingCertificate(OAuthServer oAuthServer)
        {
            ArgumentValidator.ValidateForNotNull(nameof(oAuthServer), oAuthServer);

            // Create the header
            string kid = oAuthServer.Settings.UseUrlSafeBase64Encoding ? ConvertToUrlSafeBase64(oAuthServer.Settings.AssertionSettings.Base64CertificateHash) : oAuthServer.Settings.AssertionSettings.Base64CertificateHash;
            // A configured Kid that is not blank replaces the certificate-hash value computed
            // above. The Kid is used as stored, without trimming, because Trim only feeds the
            // blank check; a Kid of "  " counts as blank and the hash is kept.
            kid = !string.IsNullOrEmpty(oAuthServer.Settings.AssertionSettings.Kid?.Trim()) ? oAuthServer.Settings.AssertionSettings.Kid : kid;
            // The alg is fixed to RS256 to match the RSA SHA-256 signature made below; kid is the
            // only header field that varies.
            var headerDict = new Dictionary<string, string>
            {
                { "alg", "RS256" },
                { "typ", "JWT" },
                { "kid", kid }
            };
            // Standard base64 keeps '+', '/' and '=' padding, so the segment is valid base64url
            // only after the conversion on the next line.
            var headerString = Convert.ToBase64String(Encoding.UTF8.GetBytes(JObject.FromObject(headerDict).ToString()));
            // One flag controls the header, the claims and the signature, so all three segments
            // always use the same alphabet.
            headerString = oAuthServer.Settings.UseUrlSafeBase64Encoding ? ConvertToUrlSafeBase64(headerString) : headerString;

            // Create the claims body
            IDictionary<string, object> claimsDict = this.GetClaims(oAuthServer);
            // The values in the dictionary have mixed types, so exp, nbf and iat (longs) serialize
            // as JSON numbers and the other claims as strings.
            var claimsString = Convert.ToBase64String(Encoding.UTF8.GetBytes(JObject.FromObject(claimsDict).ToString()));
            claimsString = oAuthServer.Settings.UseUrlSafeBase64Encoding ? ConvertToUrlSafeBase64(claimsString) : claimsString;

            // The signature covers these exact encoded characters, so the header and claims text
            // must not change after this point.
            var unsignedToken = $"{headerString}.{claimsString}";

            // create signature
            string signature;
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                // FromXmlString expects an RSA key in .NET XML form that includes the private
                // parts; a parse failure is not caught here and reaches the caller.
                rsa.FromXmlString(oAuthServer.Settings.AssertionSettings.PrivateKeyXml);
                using (SHA256Cng provider = new SHA256Cng())
                {
                    // SignData hashes the UTF-8 bytes of "header.claims" with SHA-256 and signs
                    // them with PKCS#1 v1.5 padding, which is what RS256 means.
                    signature = Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(unsignedToken), provider));
                }
            }

            // Only the signature is converted here, because the signing input was already the two
            // encoded segments.
            signature = oAuthServer.Settings.UseUrlSafeBase64Encoding ? ConvertToUrlSafeBase64(signature) : signature;
            return $"{unsignedToken}.{signature}";
        }

        /// <summary>
        /// Gets signed client assertion
        /// </summary>
        /// <param name="oAuthServer">Instance of OAuth Server to generate signed JWT</param>
        /// <returns>Signed client assertion</returns>
        public string GetSignedClientAssertionUsingClientSecret(OAuthServer oAuthServer)
        {
            ArgumentValidator.ValidateForNotNull(nameof(oAuthServer), oAuthServer);

            // The HS256 key is the UTF-8 bytes of ClientSecret. WriteToken always produces
            // base64url segments, so UseUrlSafeBase64Encoding has no effect on this path.
            JwtHeader header = new JwtHeader(new SigningCredentials(
                new SymmetricSecurityKey(Encoding.UTF8.GetBytes(oAuthServer.Settings.ClientSecret)),
                "HS256"));

            // Uses the same claim set as the certificate path, including any custom claims.
            var payload = this.GetJwtPayload(oAuthServer);
            var securityToken = new JwtSecurityToken(header, payload);
            return new JwtSecurityTokenHandler().WriteToken(securityToken);
        }

        /// <summary>
        /// Gets subject from given assertion
        /// </summary>
        /// <param name="assertion">Assertion to extract subject from</param>
        /// <returns>Subject from the given assertion</returns>
        public static string GetSubjectFromJwtAssertion(string assertion)
        {
            string subject, issuer;
            StringCollection audiences;

            // Only the subject is returned; the issuer and audiences are parsed and discarded.
            GetInfoFromJwtAssertion(assertion, out subject, out issuer, out audiences);
            return subject;
        }

        /// <summary>
        /// Gets info from given assertion
        /// </summary>
        /// <param name="assertion">Assertion to extract subject from</param>
        /// <param name="subject">Subject from the given assertion</param>
        /// <param name="issuer">Issuer from the given assertion</param>
        /// <param name="audiences">Audiences from the given assertion</param>
        public static void GetInfoFromJwtAssertion(string assertion, out string subject, out string issuer, out StringCollection audiences)
        {
            Logger.LogMessage("GetInfoFromJwtAssertion method called", LogCategory.F1AgentRuntimeProcessProcessing);
            JwtSecurityToken jwt = null;

            try
            {
                // ReadJwtToken only parses the token; it checks no signature, lifetime, issuer or
                // audience, so the values taken from it are unverified.
                jwt = new JwtSecurityTokenHandler().ReadJwtToken(assertion);
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                // A malformed or null assertion always ends here, so jwt is never null below this
                // block.
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.OAuth, exception, exception.Message);
            }

            issuer = jwt.Issuer;
            subject = jwt.Subject;
            // A token with no aud claim gives an empty collection.
            audiences = new StringCollection(jwt.Audiences);
        }

        /// <summary>
        /// Validates JWT assertion signature based on given public keys or shared secret
        /// </summary>
        /// <param name="assertion">Assertion to be validated</param>
        /// <param name="validIssuer">Valid issuer used for validation</param>
        /// <param name="validAudience">Valid audience used for validation</param>
        /// <param name="maxValidityDurationInMin">Maximum duration till which assertion is considered valid</param>
        /// <param name="sharedSecret">Shared secret to validate assertion</param>
        /// <param name="jsonWebKeys">Json web keys used for validation</param>
        /// <param name="publicKeys">Public keys to validate signature</param>
        public static void ValidateJwtAssertion(
            string assertion, 
            string validIssuer, 
            string validAudience, 
            long maxValidityDurationInMin, 
            string sharedSecret,   
            string jsonWebKeys, 
            IEnumerable<string> publicKeys)
        {
            Logger.LogMessage("ValidateJwtAssertion method called", LogCategory.F1AgentRuntimeProcessProcessing);           
            JwtSecurityTokenHandler tokenHandler = new JwtSecurityTokenHandler();

            // RequireSignedTokens rejects unsigned tokens. The lifetime check applies the
            // handler's default clock skew, which is separate from the two-minute margin added
            // further down.
            var validationParameters = new TokenValidationParameters()
            {
                ValidIssuer = validIssuer,
                ValidAudience = validAudience,
                ValidateIssuerSigningKey = false,
                ValidateLifetime = true,
                ValidateAudience = true,
                ValidateIssuer = true,
                ValidateTokenReplay = false,
                RequireSignedTokens = true,
                RequireExpirationTime = true,
                RequireAudience = true,
            };

            ClaimsPrincipal claimsPrincipal;
            try
            {
                // A non-empty shared secret takes precedence: the JWKS and the certificates are
                // used only when no secret is given.
                if (!string.IsNullOrEmpty(sharedSecret))
                {
                    // A secret shorter than 32 characters is refused. Because the throw is inside
                    // the try, it passes through the catch below and is logged and wrapped again.
                    if (sharedSecret.Length < 32)
                    {
                        throw ExceptionHandler.CreateUserExceptionWithErrorMessage(
                            ErrorCode.OAuth,
                            null,
                            string.Format(CultureInfo.CurrentCulture, ErrorStringResources.OAuthClientSharedSecretTooSmall, 32));
                    }

                    validationParameters.IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(sharedSecret));
                }
                else
                {
                    IList<SecurityKey> publicSigningKeys = null;
                    // When both a JWKS and certificates are supplied, the JWKS wins and the
                    // certificates are ignored.
                    if (!string.IsNullOrEmpty(jsonWebKeys))
                    {
                        var jsonWebKeySet = new JsonWebKeySet(jsonWebKeys);
                        publicSigningKeys = jsonWebKeySet.GetSigningKeys();
                    }
                    else
                    {
                        publicSigningKeys = new List<SecurityKey>();

                        Certificate certificate = new Certificate();
                        // Reached only when both the secret and the JWKS are empty.
                        foreach (var publicCertificate in publicKeys)
                        {
                            try
                            {
                                certificate.LoadCertificate(publicCertificate);
                            }
                            catch
                            {
                                // A certificate that fails to load is skipped silently. If none
                                // load, the key list stays empty and ValidateToken then fails on
                                // the signature.
                                continue;
                            }

                            publicSigningKeys.Add(new X509SecurityKey(certificate.Certification));
                        }
                    }

                    validationParameters.IssuerSigningKeys = publicSigningKeys;
                }

                SecurityToken validatedToken;
                // ValidateToken throws on any failed check, so claimsPrincipal is always assigned
                // when the code reaches the span check.
                claimsPrincipal = tokenHandler.ValidateToken(assertion, validationParameters, out validatedToken);
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                // Logged before wrapping, so the log keeps the original exception message next to
                // the assertion details.
                LogAssertionError(exception, assertion, validIssuer, validAudience, maxValidityDurationInMin, sharedSecret, jsonWebKeys, publicKeys);
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.OAuth, exception, exception.Message);
            }

            // A limit of zero or less turns off the extra span check.
            if (maxValidityDurationInMin > 0)
            {
                //// Validity is valid only for configured duration
                //// Instead of relying on the 'nbf' of assertion, 
                //// rely on the 'exp' and 'iat' on the assertion
                //// while adding additional disparity of 2 mins 
                //// to avoid issues due to clock-skews
                DateTime issuedAt = DateTime.MinValue;
                // exp is always present here because RequireExpirationTime passed; it is read as
                // Unix seconds with invariant culture.
                DateTime expiryOn = DateTimeOffset.FromUnixTimeSeconds(long.Parse(claimsPrincipal.FindFirst("exp").Value, CultureInfo.InvariantCulture)).UtcDateTime;
                // Without iat, issuedAt stays at DateTime.MinValue and the span becomes enormous,
                // so any positive limit then rejects the token.
                Claim issuedAtClaim = claimsPrincipal.FindFirst("iat");

                if (issuedAtClaim != null)
                {
                    issuedAt = DateTimeOffset.FromUnixTimeSeconds(long.Parse(issuedAtClaim.Value, CultureInfo.InvariantCulture)).UtcDateTime;
                }

                // Example: with a limit of 60, iat 10:00 and exp 11:02, the span is 62, which is
                // not over 62, so the token passes; exp 11:03 gives 63 and is rejected.
                if ((expiryOn - issuedAt).TotalMinutes > (maxValidityDurationInMin + 2))
                {
                    var userException = ExceptionHandler.CreateUserExceptionWithErrorMessage(
                        ErrorCode.OAuth,
                        null,
                        ErrorStringResources.OAuthExternalClientAccessTokenHigherValidity);

                    LogAssertionError(userException, assertion, validIssuer, validAudience, maxValidityDurationInMin, sharedSecret, jsonWebKeys, publicKeys);
                    // This failure is raised outside the try, so it is processed and logged here
                    // rather than by the catch above.
                    ExceptionHandler.ProcessException(true, userException);
                    throw userException;
                }
            }
        }

        /// <summary>
        /// Turns standard base64 into base64url, for example "ab+/==" becomes "ab-_". Because the
        /// padding is dropped, decoding needs it added back.
        /// </summary>
        private static string ConvertToUrlSafeBase64(string base64String)
        {
            base64String = base64String.Replace('+', '-');
            base64String = base64String.Replace('/', '_');
            base64String = base64String.TrimEnd('=');
            return base64String;
        }

        private IDictionary<string, object> GetClaims(OAuthServer oAuthServer)
        {
            DateTime currentUtcTime = DateTime.UtcNow;
            // The configured minutes are turned into seconds, so 5 gives exp 300 seconds after iat
            // and nbf.
            DateTime expireOnUtcTime = currentUtcTime.Add(TimeSpan.FromSeconds(60 * oAuthServer.Settings.AssertionSettings.TokenExpiryDurationInMin));
            var claimsDict = new Dictionary<string, object>
            {
                { "aud", oAuthServer.Identity.AccessTokenUrl },
                { "exp", this.ConvertToEpochSeconds(expireOnUtcTime) },
                { "iss", oAuthServer.Settings.ClientId },
                { "jti", oAuthServer.Settings.AssertionSettings.Id },
                { "nbf", this.ConvertToEpochSeconds(currentUtcTime) },
                { "sub", oAuthServer.Settings.ClientId },
                { "iat", this.ConvertToEpochSeconds(currentUtcTime) }
            };

            // Dictionary.Add throws ArgumentException when a custom claim reuses a standard name
            // such as "aud", or another custom claim's name.
            oAuthServer.Settings.AssertionSettings.CustomOAuthClaims.ForEach(x => claimsDict.Add(x.Name, x.Value));

            return claimsDict;
        }

        private JwtPayload GetJwtPayload(OAuthServer oAuthServer)
        {
            var jwtPayLoad = new JwtPayload();

            var claims = this.GetClaims(oAuthServer);
            foreach (var claim in claims)
            {
                // Copies every claim so that the HS256 path signs exactly what GetClaims produced.
                jwtPayLoad.Add(claim.Key, claim.Value);
            }

            return jwtPayLoad;
        }

        private long ConvertToEpochSeconds(DateTime dateTime)
        {
            // Subtraction ignores DateTimeKind, so the input must already be UTC, as it is in
            // GetClaims; fractional seconds are truncated by the cast.
            return (long)(dateTime - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        private static void LogAssertionError(
            Exception ex, 
            string assertion, 
            string validIssuer, 
            string validAudience, 
            long maxValidityDurationInMin, 
            string sharedSecret, 
            string jsonWebKeys, 
            IEnumerable<string> publicKeys)
        {
            // A null key list is logged as an empty string.
            string certificates = string.Join("\r\n", publicKeys == null ? new List<string>() : new List<string>(publicKeys));

            JwtSecurityTokenHandler tokenHandler = new JwtSecurityTokenHandler();
            // Only the standard claims are logged, so custom claims stay out of the log. An
            // assertion that cannot be parsed is logged without token details, so the original
            // exception is kept.
            string auditToken;
            try
            {
                // Claim.ToString gives "type: value" pairs, which are joined with commas.
                string auditClaims = string.Join(",", tokenHandler.ReadJwtToken(assertion).Claims.Where(x => x.Type == "iss" || x.Type == "aud" || x.Type == "exp" || x.Type == "nbf" || x.Type == "sub" || x.Type == "jti" || x.Type == "iat"));
                // The token is parsed again for each header field; a failure there is handled by
                // the same catch.
                auditToken = $"alg: {tokenHandler.ReadJwtToken(assertion).Header.Alg}, kid: {tokenHandler.ReadJwtToken(assertion).Header.Kid}, signature: {tokenHandler.ReadJwtToken(assertion).RawSignature}, {auditClaims}";
            }
            catch (Exception)
            {
                auditToken = string.Empty;
            }

            // The shared secret is never written out, only "********" when one was set, or an
            // empty string otherwise.
            Logger.Log(LogMessage.OAuthClientAssertionValidationError, LogCategory.OAuth, "ValidateJwtAssertion", ex.Message, auditToken, validIssuer, validAudience, string.IsNullOrEmpty(sharedSecret) ? "" : "********", jsonWebKeys, certificates, maxValidityDurationInMin);
        }
    }
}
