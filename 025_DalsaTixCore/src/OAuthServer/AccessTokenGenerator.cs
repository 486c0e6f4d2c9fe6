/*
 * Obtains OAuth access tokens for a configured server, either by running a configured job process
 * or through OAuthServerCommunicator, and uses a stored lock so concurrent callers share one
 * stored token. Most public entry points first take the lock, or poll for it, and then call the
 * private wrapper. The wrapper's finally block disables the server on a configuration error and
 * saves the new token, encrypted with the server id, while releasing the lock.
 * GetExistingOrRefreshedToken reuses a stored token that stays valid long enough and decrypts it
 * before returning it. The resource path neither locks nor saves, and the test path also skips
 * disabling.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Integration.OAuth;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.OAuthServer
{
    using OAuthServer = DalsaTix.Core.Model.OAuthServer.OAuthServer;

    public class AccessTokenGenerator
    {
        /// <summary>
        /// When true, LockAccessToken and UnlockAndUpdateAccessToken return at once, so tokens are
        /// fetched without touching the stored lock or token; the parameterless constructor leaves
        /// it false.
        /// </summary>
        private bool whenAddingNewServer;

        public AccessTokenGenerator() { }

        public AccessTokenGenerator(bool whenAddingNewServer) { this.whenAddingNewServer = whenAddingNewServer; }

        /// <summary>
        /// Takes the lock first, then fetches a fresh token without using the refresh token; the
        /// wrapper releases the lock and saves the result even if the fetch throws.
        /// </summary>
        public AccessTokenInfo GenerateNewAccessToken(string sessionId, OAuthServer oAuthServer)
        {
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

            LockAccessToken(oAuthServer);
            var result = GenerateAccessToken(sessionId, oAuthServer, false);
            return result;
        }

        /// <summary>
        /// Neither locks nor saves: the wrapper is told this is a resource token, so the fetched
        /// token goes only to the caller, though a configuration error still disables the server on
        /// the passed object.
        /// </summary>
        public AccessTokenInfo GenerateNewAccessTokenForResource(string sessionId, OAuthServer oAuthServer, bool refreshAccessToken)
        {
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

            // Always fetches a new access token
            var isResourceAccessToken = true;
            var result = GenerateAccessToken(sessionId, oAuthServer, refreshAccessToken, isResourceAccessToken);
            return result;

        }

        public AccessTokenInfo GetExistingOrRefreshedToken(string sessionId, OAuthServer oAuthServer, int minimumValidityDurationInSeconds)
        {
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

            // A non-null result is a stored token still valid for the requested duration, returned
            // without the lock held; null means this call now holds the lock and must obtain a
            // token.
            var existingToken = LockOrCheckForExistingToken(oAuthServer, minimumValidityDurationInSeconds);

            if (existingToken != null)
            {
                // Stored tokens are encrypted with the server id and the global key, the same pair
                // UnlockAndUpdateAccessToken uses, so the token is decrypted before it is handed
                // out; only the access token is decrypted here.
                existingToken.AccessToken = CryptoHelper.Decrypt(existingToken.AccessToken, oAuthServer.Identity.Id, GlobalSettings.SecurityKey);
                return existingToken;
            }

            // Refresh path; the wrapper's finally block releases the lock taken by
            // LockOrCheckForExistingToken and stores the new token.
            return GenerateAccessToken(sessionId, oAuthServer, true);
        }

        /// <summary>
        /// Forces a refresh under the lock even when the stored token is still valid; the result is
        /// stored but not returned.
        /// </summary>
        public void RenewRefreshToken(string sessionId, OAuthServer oAuthServer)
        {
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);
            LockAccessToken(oAuthServer);
            GenerateAccessToken(sessionId, oAuthServer, true);
        }

        /// <summary>
        /// Calls the inner overload directly, so there is no locking, no saving and no disabling of
        /// the server; a failure surfaces only as the thrown exception, and the reported error text
        /// is discarded.
        /// </summary>
        public void TestOAuthServer(string sessionId, OAuthServer oAuthServer)
        {
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

            string configurationError;
            GenerateAccessToken(sessionId, oAuthServer, false, out configurationError);
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Ok")]
        private AccessTokenInfo GenerateAccessToken(string sessionId, OAuthServer oAuthServer, bool refreshAccessToken, bool isResourceAccessToken = false)
        {
            // Starts as an empty token so that, if the fetch throws, the finally block still has
            // an object to mark disabled and to pass to the save.
            AccessTokenInfo tokenInfo = new AccessTokenInfo();
            string faultedConfigurationPropertyName = null;
            try
            {
                tokenInfo = GenerateAccessToken(sessionId, oAuthServer, refreshAccessToken, out faultedConfigurationPropertyName);
            }
            finally
            {
                // The out value is written before the inner method throws, so this also covers
                // configuration errors that ended in an exception; the flag and reason are set on
                // both the returned token and the server object.
                if (!string.IsNullOrEmpty(faultedConfigurationPropertyName))
                {
                    tokenInfo.IsServerEnabled = oAuthServer.AccessTokenInfo.IsServerEnabled = false;
                    tokenInfo.DisabledReason = oAuthServer.AccessTokenInfo.DisabledReason = faultedConfigurationPropertyName;
                    ExceptionHandler.ProcessException(true, new System.Exception(Strings.GetString(StringName.InvalidOAuthServerConfiguration)));
                }

                // Runs on success and on failure, so the lock taken by the caller is released in
                // both cases.
                if (!isResourceAccessToken)
                {
                    UnlockAndUpdateAccessToken(tokenInfo, oAuthServer.Identity);
                }
            }

            return tokenInfo;
        }

        /// <summary>
        /// Returns the token from the configured method and reports in configurationError the text
        /// of any configuration check that failed; on the custom process path only this method's
        /// own checks set it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        private AccessTokenInfo GenerateAccessToken(string sessionId, OAuthServer oAuthServer, bool refreshAccessToken, out string configurationError)
        {
            AccessTokenInfo tokenInfo = new AccessTokenInfo();
            configurationError = null;

            if (oAuthServer.Settings.AuthenticationMethodType == OAuthAuthenticationMethodType.Process)
            {
                tokenInfo = GenerateAccessTokenUsingCustomProcess(sessionId, oAuthServer, refreshAccessToken);
            }
            else
            {
                tokenInfo = new OAuthServerCommunicator().GenerateAccessToken(oAuthServer, refreshAccessToken, out configurationError);
            }

            // A first fetch from a server that supports refresh tokens must return one; refreshes
            // are exempt because a missing refresh token is replaced by the stored one below.
            if (!refreshAccessToken && oAuthServer.Settings.SupportsRefreshToken && string.IsNullOrEmpty(tokenInfo.RefreshToken))
            {
                configurationError = Strings.GetString(StringName.InvalidAccessTokenRefreshToken);
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.InvalidOAuthServerConfiguration, null, configurationError);
            }

            if (string.IsNullOrEmpty(tokenInfo.AccessToken))
            {
                configurationError = Strings.GetString(StringName.InvalidAccessTokenGeneratedByMethod);
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage(ErrorCode.InvalidOAuthServerConfiguration, null, configurationError);
            }

            // Absolute expiry from the relative lifetime in local time, e.g. AccessTokenExpiresIn
            // 3600 fetched at 10:00 gives 11:00; a refresh token validity of 0 minutes records no
            // refresh expiry.
            tokenInfo.AccessTokenExpiry = DateTime.Now.AddSeconds(tokenInfo.AccessTokenExpiresIn);
            tokenInfo.RefreshTokenExpiry = oAuthServer.Settings.RefreshTokenValidityDurationInMin == 0 ? (DateTime?)null : DateTime.Now.AddMinutes(oAuthServer.Settings.RefreshTokenValidityDurationInMin);

            // On a refresh where the server sent no refresh token or the same one, the stored
            // refresh token is kept so that saving does not lose it.
            bool isNewRefreshTokenInfo = !string.IsNullOrEmpty(tokenInfo.RefreshToken) && oAuthServer.AccessTokenInfo.RefreshToken != tokenInfo.RefreshToken;
            if (refreshAccessToken && !isNewRefreshTokenInfo)
            {
                tokenInfo.RefreshToken = oAuthServer.AccessTokenInfo.RefreshToken;
            }

            return tokenInfo;
        }

        /// <summary>
        /// Tries the lock once a second until TimeoutPeriodInMin minutes pass, e.g. 2 minutes gives
        /// about 120 attempts, and throws FailedToLockOAuthServerAccessToken if none succeeds; the
        /// same period is passed to the writer with each lock request.
        /// </summary>
        private void LockAccessToken(OAuthServer oAuthServer)
        {
            if (this.whenAddingNewServer)
            {
                return;
            }

            // Wait until timeout for locking the access token
            DateTime currentTimeoutDate = DateTime.Now.AddMinutes(oAuthServer.Settings.TimeoutPeriodInMin);
            while (DateTime.Now <= currentTimeoutDate)
            {
                if (new OAuthServerWriter().LockAccessToken(oAuthServer.Identity, oAuthServer.Settings.TimeoutPeriodInMin))
                {
                    return; // Return once we have acquired the lock
                }

                System.Threading.Thread.Sleep(1000);
            }

            // Throw eroor if time out ended and unable to lock access token
            throw ExceptionHandler.CreateUserException(ErrorCode.FailedToLockOAuthServerAccessToken, null);
        }

        /// <summary>
        /// Polls like LockAccessToken, but between attempts it also rereads the stored token, so a
        /// token saved meanwhile by the lock holder is reused without this call ever taking the
        /// lock.
        /// </summary>
        private AccessTokenInfo LockOrCheckForExistingToken(OAuthServer oAuthServer, int minimumValidityDurationInSeconds)
        {
            AccessTokenInfo accessTokenInfo;

            // Wait until timeout for locking the access token
            DateTime currentTimeoutDate = DateTime.Now.AddMinutes(oAuthServer.Settings.TimeoutPeriodInMin);
            while (DateTime.Now <= currentTimeoutDate)
            {
                if (new OAuthServerWriter().LockAccessToken(oAuthServer.Identity, oAuthServer.Settings.TimeoutPeriodInMin))
                {
                    accessTokenInfo = new OAuthServerReader().GetAccessTokenInfo(oAuthServer.Identity);
                    bool canUseExisting;
                    try
                    {
                        // A disabled server throws here, so the lock is released first rather than
                        // left held.
                        canUseExisting = CanUseExistingAccessToken(accessTokenInfo, minimumValidityDurationInSeconds);
                    }
                    catch
                    {
                        UnlockAccessToken(oAuthServer.Identity);
                        throw;
                    }

                    if (canUseExisting)
                    {
                        // A usable token needs no write, so the lock is released at once.
                        UnlockAccessToken(oAuthServer.Identity);
                        return accessTokenInfo;
                    }
                    else
                    {
                        // Keeps the lock held; the caller must go through GenerateAccessToken,
                        // whose finally block releases it.
                        return null;
                    }
                }

                System.Threading.Thread.Sleep(1000);

                // No lock this round, so this checks whether another holder has already stored a
                // usable token.
                accessTokenInfo = new OAuthServerReader().GetAccessTokenInfo(oAuthServer.Identity);
                if (CanUseExistingAccessToken(accessTokenInfo, minimumValidityDurationInSeconds))
                {
                    return accessTokenInfo;
                }
            }

            // Throw error if time out ended and unable to lock access token
            throw ExceptionHandler.CreateUserException(ErrorCode.FailedToLockOAuthServerAccessToken, null);
        }

        /// <summary>
        /// Releases the lock by passing an empty token info to the save path.
        /// </summary>
        private void UnlockAccessToken(OAuthServerIdentity oAuthServerIdentity)
        {
            UnlockAndUpdateAccessToken(new AccessTokenInfo(), oAuthServerIdentity);
        }

        private void UnlockAndUpdateAccessToken(AccessTokenInfo accessTokenInfo, OAuthServerIdentity oAuthServerIdentity)
        {
            if (this.whenAddingNewServer)
            {
                return;
            }

            // Works on a serialized copy so that encrypting does not overwrite the plain tokens in
            // the object the caller still returns.
            accessTokenInfo = DataContractXmlSerializer.CreateCopy(accessTokenInfo);
            accessTokenInfo.AccessToken = CryptoHelper.Encrypt(accessTokenInfo.AccessToken, oAuthServerIdentity.Id, GlobalSettings.SecurityKey);
            accessTokenInfo.RefreshToken = CryptoHelper.Encrypt(accessTokenInfo.RefreshToken, oAuthServerIdentity.Id, GlobalSettings.SecurityKey);

            // The second argument tells the writer whether the record carries an access token; it
            // is computed from the encrypted value.
            new OAuthServerWriter().UnlockAndUpdateAccessToken(accessTokenInfo, !string.IsNullOrEmpty(accessTokenInfo.AccessToken), oAuthServerIdentity);
        }

        public bool CanUseExistingAccessToken(AccessTokenInfo existingToken, int minimumValidityDurationInSeconds)
        {
            // Zero means the default of 300 seconds; the substitution happens before the null
            // check.
            minimumValidityDurationInSeconds = minimumValidityDurationInSeconds == 0 ? 300 : minimumValidityDurationInSeconds;

            ArgumentValidator.ValidateForNotNull("existingToken", existingToken);

            // A disabled server throws instead of returning false, so callers stop rather than
            // fetching a new token.
            if (!existingToken.IsServerEnabled)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DisabledOAuthServer, null);
            }

            // If we have a valid access token then re-use it as long as its expiry is greater 
            // than the minimum validity requested.
            if (!string.IsNullOrEmpty(existingToken.AccessToken) &&
                !(existingToken.AccessTokenExpiry < DateTime.Now.AddSeconds(minimumValidityDurationInSeconds)))
            {
                // E.g. expiry 10:10 checked at 10:00 with 300 seconds: 10:05 is not later than
                // 10:10, so the token is reused; with 900 seconds, 10:15 is later and it is not.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the configured token process as a synchronous job through the core job service and
        /// maps its returned variables onto a new token.
        /// </summary>
        private AccessTokenInfo GenerateAccessTokenUsingCustomProcess(string sessionId, OAuthServer oAuthServer, bool refreshAccessToken)
        {
            AccessTokenInfo tokenInfo = new AccessTokenInfo();

            var initVars = new ProcessInitialization();
            VariableIdentityCollection outputVars = new VariableIdentityCollection();

            AddVariablesForCustomProcess(oAuthServer, refreshAccessToken, initVars.InputVariables, outputVars);

            using (var channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                var jobService = channelFactory.CreateChannel();

                using (var request = new Model.Synchronous.CreateJobSyncInput(oAuthServer.Settings.TokenProcess, string.Empty, initVars, outputVars))
                {
                    var createdJob = jobService.CreateJobSync(sessionId, request);
                    tokenInfo = new AccessTokenInfo();
                    // First throws if the job did not return ACCESS_TOKEN or
                    // ACCESS_TOKEN_EXPIRY_IN_SECONDS; values are converted with the invariant
                    // culture, so the expiry must be a whole number of seconds.
                    tokenInfo.AccessToken = Convert.ToString(createdJob.ReturnedVariables.First(x => x.VarId == "ACCESS_TOKEN").Value, System.Globalization.CultureInfo.InvariantCulture);
                    tokenInfo.AccessTokenExpiresIn = Convert.ToInt64(createdJob.ReturnedVariables.First(x => x.VarId == "ACCESS_TOKEN_EXPIRY_IN_SECONDS").Value, System.Globalization.CultureInfo.InvariantCulture);

                    // REFRESH_TOKEN is read only when it was requested as an output, which the
                    // client credentials grant does not do.
                    if (outputVars.Any(x => x.Id == "REFRESH_TOKEN"))
                    {
                        tokenInfo.RefreshToken = Convert.ToString(createdJob.ReturnedVariables.First(x => x.VarId == "REFRESH_TOKEN").Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }

            return tokenInfo;
        }

        /// <summary>
        /// Fills the job's inputs and the list of outputs to return according to the grant type;
        /// grant types other than the three handled here add nothing to either list.
        /// </summary>
        private void AddVariablesForCustomProcess(OAuthServer oAuthServer, bool refreshAccessToken, JobVariableCollection initVars, VariableIdentityCollection outputVars)
        {
            // Client inputs shared by every handled grant.
            Action<JobVariableCollection> addCRVars = (variables) =>
            {
                variables.Add(new JobVariable("CLIENT_ID", VariableType.String, oAuthServer.Settings.ClientId));
                variables.Add(new JobVariable("CLIENT_SECRET", VariableType.String, oAuthServer.Settings.ClientSecret));
                variables.Add(new JobVariable("ACCESS_TOKEN_URL", VariableType.String, oAuthServer.Identity.AccessTokenUrl));
                variables.Add(new JobVariable("SCOPE", VariableType.String, oAuthServer.Settings.AccessScope));
            };

            // Adds POST_PARAMETERS and QUERY_PARAMETERS as tables with one row per configured
            // parameter, cell one holding the name and cell two the value; an empty setting gives
            // a table with no rows.
            Action<JobVariableCollection> addParaVars = (variables) =>
            {
                var parameters = new JobVariable("POST_PARAMETERS", VariableType.Table, null);
                var paraValues = new ComplexVariableValue();
                foreach (var parameter in oAuthServer.Settings.PostParameters)
                {
                    paraValues.Rows.Add(new ComplexVariableRow());
                    paraValues.Rows[paraValues.Rows.Count - 1].Cells.Add(new ComplexVariableCell() { ExplicitValue = parameter.Name, VariableType = VariableType.String });
                    paraValues.Rows[paraValues.Rows.Count - 1].Cells.Add(new ComplexVariableCell() { ExplicitValue = parameter.Value, VariableType = VariableType.String });
                }
                parameters.Value = paraValues;

                var queryParameters = new JobVariable("QUERY_PARAMETERS", VariableType.Table, null);
                paraValues = new ComplexVariableValue();
                foreach (var parameter in oAuthServer.Settings.QueryParameters)
                {
                    paraValues.Rows.Add(new ComplexVariableRow());
                    paraValues.Rows[paraValues.Rows.Count - 1].Cells.Add(new ComplexVariableCell() { ExplicitValue = parameter.Name, VariableType = VariableType.String });
                    paraValues.Rows[paraValues.Rows.Count - 1].Cells.Add(new ComplexVariableCell() { ExplicitValue = parameter.Value, VariableType = VariableType.String });
                }
                queryParameters.Value = paraValues;

                variables.Add(parameters);
                variables.Add(queryParameters);

            };

            if (oAuthServer.Settings.GrantType == OAuthGrantType.AuthorizationCode)
            {
                addCRVars(initVars);
                initVars.Add(new JobVariable("AUTHORIZATION_CODE", VariableType.String, oAuthServer.AuthorizationCode));
                initVars.Add(new JobVariable("REDIRECT_URI", VariableType.String, oAuthServer.Settings.RedirectUrl));
                initVars.Add(new JobVariable("CODE_VERIFIER", VariableType.String, oAuthServer.CodeVerifier));

                addParaVars(initVars);
                // On a refresh the stored refresh token is passed in; on a first fetch an empty
                // string is passed, so the value shows the process which case it is in.
                initVars.Add(new JobVariable("REFRESH_TOKEN", VariableType.String, refreshAccessToken ? oAuthServer.AccessTokenInfo.RefreshToken : string.Empty));

                outputVars.Add(new VariableIdentity() { Id = "ACCESS_TOKEN" });
                outputVars.Add(new VariableIdentity() { Id = "ACCESS_TOKEN_EXPIRY_IN_SECONDS" });
                outputVars.Add(new VariableIdentity() { Id = "REFRESH_TOKEN" });
            }
            else if (oAuthServer.Settings.GrantType == OAuthGrantType.ResourceOwnerPassword)
            {
                initVars.Add(new JobVariable("USER_NAME", VariableType.String, oAuthServer.Settings.ResourceOwnerName));
                initVars.Add(new JobVariable("PASSWORD", VariableType.String, oAuthServer.Settings.ResourceOwnerPassword));

                addCRVars(initVars);
                addParaVars(initVars);
                initVars.Add(new JobVariable("REFRESH_TOKEN", VariableType.String, refreshAccessToken ? oAuthServer.AccessTokenInfo.RefreshToken : string.Empty));

                outputVars.Add(new VariableIdentity() { Id = "ACCESS_TOKEN" });
                outputVars.Add(new VariableIdentity() { Id = "ACCESS_TOKEN_EXPIRY_IN_SECONDS" });
                outputVars.Add(new VariableIdentity() { Id = "REFRESH_TOKEN" });
            }

            // Checked separately rather than as another else branch; the grant type holds a single
            // value, so at most one of the branches runs.
            if (oAuthServer.Settings.GrantType == OAuthGrantType.ClientCredentials)
            {
                addCRVars(initVars);
                addParaVars(initVars);

                outputVars.Add(new VariableIdentity() { Id = "ACCESS_TOKEN" });
                outputVars.Add(new VariableIdentity() { Id = "ACCESS_TOKEN_EXPIRY_IN_SECONDS" });
            }
        }
    }
}
