namespace DalsaTix.Core.Authentication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IdentityModel.Services;
    using System.Linq;
    using System.Security.Claims;
    using System.Text;
    using System.Threading;
    using System.Web;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.Authentication.Saml;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Client;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Security;

    /// <summary>
    /// This class contains the federated authentication code needed for certain web applications.
    /// </summary>
    public static class FederatedAuthentication
    {
        /// <summary>
        /// Creates the sign-in URL.
        /// </summary>
        /// <param name="callbackUrl">The callback URL.</param>
        /// <param name="authenticationProviderIdentity">The authentication provider identity.</param>
        /// <param name="protocol">The protocol.</param>
        /// <param name="origin">The home URL to redirect to at the end of the authentication process.</param>
        /// <param name="relayStates">State for the relay.</param>
        /// <returns>Returns a sign-in URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Inline strings are OK for this tracing message")]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "This is the intended parameter type")]
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "This is the intended return type")]
        public static SignInUrl CreateSignInUrl(string callbackUrl, AuthenticationProviderIdentity authenticationProviderIdentity, AuthProviderCallbackProtocol protocol, string origin, RelayStateCollection relayStates)
        {
            ArgumentValidator.ValidateForNotNull("callbackUrl", callbackUrl);
            ArgumentValidator.ValidateForNotNull("relayStates", relayStates);

            AuthenticationProvider authenticationProvider = null;

            // validate that the callback location and origin are on the same host
            ValidateCallbackLocation(origin, callbackUrl);

            // Create sign in url.
            if (authenticationProviderIdentity != null)
            {
                // The loop keeps going after a match, so if two providers share an Id the last one
                // wins; if none matches, authenticationProvider stays null and the next
                // dereference throws.
                foreach (AuthenticationProvider tempProvider in GlobalSettings.AuthenticationProviders)
                {
                    if (tempProvider.Identity.Id == authenticationProviderIdentity.Id)
                    {
                        authenticationProvider = tempProvider;
                        continue;
                    }
                }
            }
            else
            {
                // if no authentication identity was passed in, use the first authentication provider.  This will be the default authentication system.
                authenticationProvider = GlobalSettings.AuthenticationProviders[0];
            }

            // encode the url which will later be used to validate where to redirect to after login.  this is done to prevent open redirection attacks.
            string encodedDomain = HttpUtility.UrlEncode(origin);

            // append data to callback parameters when we are not using relay state
            if (!authenticationProvider.Settings.UseRelayStateOnly)
            {
                // Add the identity of the authentication provider to the callback url.  This will be used to
                // break recursion in federated authentication situations where the corpate identity provider
                // keeps redirecting back to a content identity provider.
                callbackUrl = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}?Id={1}&Protocol={2}&Origin={3}",
                    callbackUrl,
                    authenticationProvider.Identity.Id,
                    Enum.GetName(typeof(AuthProviderCallbackProtocol), protocol),
                    encodedDomain);
            }

            // Host, scheme and application path come from the current request, so this method
            // needs a live HttpContext and cannot run from a background thread.
            string host = HttpContext.Current.Request.Url.Host;
            string scheme = HttpContext.Current.Request.Url.Scheme;
            string realm = !string.IsNullOrEmpty(authenticationProvider.Settings.RelyingParty) ? authenticationProvider.Settings.RelyingParty : string.Format(CultureInfo.InvariantCulture, "{0}://{1}{2}/", scheme, host, HttpContext.Current.Request.ApplicationPath);

            if (authenticationProvider.EndpointType == AuthProviderEndpointType.WSFed)
            {
                string replyToContent = realm;

                // The callback URL travels as the WS-Federation context, so the Id, Protocol and
                // Origin parameters appended above come back with the sign-in response.
                SignInRequestMessage signInMessage = new SignInRequestMessage(new Uri(authenticationProvider.EndpointUrl), replyToContent, callbackUrl);

                return new SignInUrl { Url = signInMessage.RequestUrl };
            }
            else
            {
                AccountSettings accountSettings = new AccountSettings();
                accountSettings.SingleSignInLocation = authenticationProvider.EndpointUrl;
                string issuer = realm;
                AuthenticationRequest request = new AuthenticationRequest(
                    new AppSettings
                    {
                        CallbackLocation = callbackUrl,
                        Issuer = issuer,
                        DestinationUrl = authenticationProvider.EndpointUrl,
                        IsSignedRequest = authenticationProvider.HasRequestSignature()
                    });

                SignatureSettings samlRequestSignatureSettings = null;
                if (authenticationProvider.HasRequestSignature())
                {
                    SecurityReader reader = new SecurityReader();
                    samlRequestSignatureSettings = reader.GetSamlSignatureSettings(authenticationProvider.Identity);
                }

                string url = accountSettings.SingleSignInLocation;
                // The endpoint may already carry a query string, so the SAMLRequest parameter is
                // joined with "&" in that case and "?" otherwise.
                url += url.Contains("?") ? "&" : "?";
                if (authenticationProvider.Settings.BindingType == SAMLBindingType.HttpRedirect)
                {
                    // urlEncode the Request, because the .NET Framework will decode it automatically when it reads the querystring
                    url += string.Format(CultureInfo.InvariantCulture, "{0}={1}", "SAMLRequest", HttpUtility.UrlEncode(request.GetRequestForRedirect(AuthRequestFormat.Base64, authenticationProvider.Settings.AuthenticationContextType, false, null)));
                }
                else
                {
                    // modern browsers will work fine if the data is not url encoded properly.
                    url += string.Format(CultureInfo.InvariantCulture, "{0}={1}", "SAMLRequest", request.GetRequestForPost(AuthRequestFormat.Base64, samlRequestSignatureSettings, authenticationProvider.Settings.AuthenticationContextType, false, null));
                }

                RelayState relayState;
                // The relay state is appended after SAMLRequest and before the signature, because
                // the signed message is rebuilt from these parameters in this order.
                AppendRelayStateForSamlRequest(authenticationProvider.Identity.Id, protocol, origin, relayStates, ref url, out relayState);
                // Only the redirect binding carries a query-string signature; for the POST binding
                // the signature settings go into GetRequestForPost instead.
                if (authenticationProvider.HasRequestSignature() && authenticationProvider.Settings.BindingType == SAMLBindingType.HttpRedirect)
                {
                    AppendSignatureForSamlRequest(samlRequestSignatureSettings, ref url);
                }

                return new SignInUrl { Url = url, RelayState = relayState };
            }
        }

        /// <summary>
        /// Determines whether the resource exists.
        /// </summary>
        /// <param name="matchType">Type of the match.</param>
        /// <param name="logOnSettings">The log on settings.</param>
        /// <returns> Returns true if the resource exists.</returns>
        public static bool DoesResourceExist(ClaimMatchType matchType, LogOnSettings logOnSettings)
        {
            // A lookup that hit USER_NOT_FOUND returns an empty summary, so an empty resource Id
            // is what marks an unknown user here.
            return !string.IsNullOrEmpty(GetResourceSettings(matchType, logOnSettings).Resource.Id);
        }

        /// <summary>
        /// Gets the claims.
        /// </summary>
        /// <param name="endpointType">Type of the endpoint.</param>
        /// <param name="samlResponse">The saml response.</param>
        /// <returns>Returns the claims.</returns>
        public static UserClaimCollection GetClaims(AuthProviderEndpointType endpointType, Response samlResponse)
        {
            UserClaimCollection collection = new UserClaimCollection();

            // first check the identity then check the claims principal
            if (endpointType == AuthProviderEndpointType.Saml && samlResponse != null)
            {
                // fetch all claims in categories having the same claim type
                collection = samlResponse.RetrieveAllClaims();
            }
            else
            {
                // Any endpoint type other than SAML, and a SAML type with no response, falls back
                // to the claims on the current thread principal.
                collection = RetrieveWsFedClaims();
            }

            return collection;
        }

        /// <summary>
        /// Populates the log on settings.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="collection">The collection.</param>
        /// <param name="optionalLogOnSettings">The log on settings.</param>
        /// <returns>Returns the log on settings.</returns>
        public static LogOnSettings PopulateLogOnSettings(AuthenticationProvider provider, UserClaimCollection collection, LogOnSettings optionalLogOnSettings)
        {
            ArgumentValidator.ValidateForNotNull("provider", provider);
            ArgumentValidator.ValidateForNotNull("optionalLogOnSettings", optionalLogOnSettings);

            UserClaimMappings claimMappings = provider.Settings.UserClaimMappings;

            // Each field comes either from what the user typed or from the first value of the
            // mapped claim type; a missing claim yields an empty string, not null.
            LogOnSettings logOnSettings = new LogOnSettings
            {
                UserName = claimMappings.UserNameMapping.InputManually
                    ? optionalLogOnSettings.UserName
                    : GetClaimValues(claimMappings.UserNameMapping.ClaimType, collection).DefaultIfEmpty(string.Empty).First(),
                EmailAddress = claimMappings.EmailAddressMapping.InputManually
                    ? optionalLogOnSettings.EmailAddress
                    : GetClaimValues(claimMappings.EmailAddressMapping.ClaimType, collection).DefaultIfEmpty(string.Empty).First(),
                Name = claimMappings.NameMapping.InputManually
                    ? optionalLogOnSettings.Name
                    : GetClaimValues(claimMappings.NameMapping.ClaimType, collection).DefaultIfEmpty(string.Empty).First()
            };

            // The checks run from the most to the least specific, so when both user name and name
            // are missing only the combined error is raised. Email address is never required here.
            if (string.IsNullOrWhiteSpace(logOnSettings.UserName)
                && string.IsNullOrWhiteSpace(logOnSettings.Name)
                && !claimMappings.UserNameMapping.InputManually
                && !claimMappings.NameMapping.InputManually)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.AUTHPROVIDER_CLAIMSNOTPROVIDED_ERR, null, Strings.GetString(StringName.ClaimProvisioningBothUsernameAndNameAreNull));
            }
            else if (string.IsNullOrWhiteSpace(logOnSettings.UserName) && !claimMappings.UserNameMapping.InputManually)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.AUTHPROVIDER_CLAIMSNOTPROVIDED_ERR, null, Strings.GetString(StringName.ClaimProvisioningUsernameIsNull));
            }
            else if (string.IsNullOrWhiteSpace(logOnSettings.Name) && !claimMappings.NameMapping.InputManually)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.AUTHPROVIDER_CLAIMSNOTPROVIDED_ERR, null, Strings.GetString(StringName.ClaimProvisioningNameIsNull));
            }

            return logOnSettings;
        }

        /// <summary>
        /// Provisions the user.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="logOnSettings">The log on settings.</param>
        /// <param name="allClaims">All claims.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Needed for logging")]
        public static void ProvisionUser(AuthenticationProvider provider, LogOnSettings logOnSettings, UserClaimCollection allClaims)
        {
            ArgumentValidator.ValidateForNotNull("provider", provider);
            ArgumentValidator.ValidateForNotNull("logOnSettings", logOnSettings);
            ArgumentValidator.ValidateForNotNull("allClaims", allClaims);

            WorkerResource workerResource = new WorkerResource();

            // This throws before any truncation, so the field used to match existing users is
            // never silently shortened; the other fields are cut to fit.
            CheckLogOnSettingsLength(provider, logOnSettings);

            // The limits 320, 40 and 56 match the ones CheckLogOnSettingsLength and LogOnUser use;
            // change them together.
            workerResource.EmailAddress = ShortString(logOnSettings.EmailAddress, 320);
            workerResource.Identity.Name = ShortString(logOnSettings.Name, 40);
            workerResource.Identity.UserId = ShortString(logOnSettings.UserName, 56);
            workerResource.NTName = ShortString(logOnSettings.UserName, 56);
            workerResource.Identity.EmailAddress = ShortString(logOnSettings.EmailAddress, 320);
            workerResource.SecurityLevel = 1;
            workerResource.SkillLevelMin = 10;
            // SkillLevelMin is larger than SkillLevelMax on purpose as given; the resource service
            // decides how these are read.
            workerResource.SkillLevelMax = 1;

            CategoryIdentity defaultCategory = provider.Settings.UserClaimRules.DefaultCategory;

            CategoryIdentity defaultWorkingCategory = provider.Settings.UserClaimRules.DefaultWorkingCategory;
            ResourceIdentity defaultWorkingGroup = provider.Settings.UserClaimRules.DefaultWorkerGroup;

            Logger.LogMessage("Federated Security Logging: Begin checking User Claim Rules", LogCategory.Transaction);
            // The defaults are passed by ref, and every matching rule with a non-empty target
            // overwrites them, so the last matching rule decides category, working category and
            // working group.
            ResourceIdentityCollection resourceGroups = EvaluateClaimsAndGetAssociatedGroups(provider, allClaims, ref defaultCategory, ref defaultWorkingCategory, ref defaultWorkingGroup);
            Logger.LogMessage("Federated Security Logging: Completed checking User Claim Rules", LogCategory.Transaction);

            workerResource.Category = defaultCategory;
            workerResource.WorkingCategory = defaultWorkingCategory;
            workerResource.WorkingGroup = defaultWorkingGroup;
            workerResource.ExtraSettings = new ResourceExtraSettings();
            workerResource.ExtraSettings.FederatedSecuritySettings = new ResourceFederatedSecuritySettings();
            // The claims hash and provider Id stored here are what AreClaimOrRulesModified
            // compares on later logons to decide whether groups must be refreshed.
            workerResource.ExtraSettings.FederatedSecuritySettings.ClaimRulesHash = allClaims.ClaimsHash;
            workerResource.ExtraSettings.FederatedSecuritySettings.ProviderId = provider.Identity.Id;

            // add worker
            using (CoreServiceChannelFactory<IResourceService> resourceServiceCommunicator = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
            {
                IResourceService resourceService = resourceServiceCommunicator.CreateChannel();

                // userId is provisioned first since the lock on the resource manager may be temporarily broken
                bool addGroupsAfterResourceIsAdded = true;

                // Remove Guest group from list of groups to add to
                int guestIndex = resourceGroups.FindIndex(r => r.Id == "7DF43CCDF24611D2804B00104B71BD15");

                // FindIndex gives -1 when the Guest group is absent. Only the first occurrence is
                // removed, so if several rules add Guest, later copies stay in the list.
                if (guestIndex > -1)
                {
                    resourceGroups.RemoveAt(guestIndex);
                }

                // The worker is created under the system session, not the user's, because the user
                // has no session yet.
                resourceService.AddWorkerResource(GlobalSettings.SystemSessionId, workerResource, resourceGroups, addGroupsAfterResourceIsAdded);
            }

            // If process on added resource rule exists, then execute the process
            if (provider.Settings.UserClaimRules.OnResourceAddedProcess != null)
            {
                using (CoreServiceChannelFactory<IJobService> jobServiceCommunicator = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    try
                    {
                        IJobService jobService = jobServiceCommunicator.CreateChannel();
                        // The new worker's Id is read after AddWorkerResource, so the process gets
                        // it through the RESOURCEID input variable only if the service filled it
                        // in on this object.
                        ProcessInitialization init = getResIdInitVar(provider.Settings.UserClaimRules.OnResourceAddedProcess, workerResource.Identity.Id);
                        jobService.CreateJob(GlobalSettings.SystemSessionId, provider.Settings.UserClaimRules.OnResourceAddedProcess, init, DataFormat.Xml, JobEvaluationType.UseSystemSetting);
                    }
                    catch (Exception ex)
                    {
                        // The detailed cause is logged through ProcessException, and the caller
                        // gets only the generic AUTHENTICATION_APP_PROCESS error. The worker stays
                        // created even when the process fails.
                        UserException wrappedException = ExceptionHandler.CreateUserException(ErrorCode.AUTHENTICATION_APP_PROCESS_DETAIL, null, ex.Message);
                        ExceptionHandler.ProcessException(true, wrappedException);
                        throw ExceptionHandler.CreateUserException(ErrorCode.AUTHENTICATION_APP_PROCESS);
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates the rules and update the resource.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="allClaims">All claims.</param>
        /// <param name="resourceSettingsSummary">The resource settings summary.</param>
        public static void EvaluateRulesAndUpdateResource(AuthenticationProvider provider, UserClaimCollection allClaims, ResourceExtraSettingsSummary resourceSettingsSummary)
        {
            ArgumentValidator.ValidateForNotNull("provider", provider);
            ArgumentValidator.ValidateForNotNull("allClaims", allClaims);
            ArgumentValidator.ValidateForNotNull("resourceSettingsSummary", resourceSettingsSummary);

            ResourceIdentity defaultWorkingGroup = provider.Settings.UserClaimRules.DefaultWorkerGroup;

            Logger.LogMessage("Federated Security Logging: Begin checking User Claim Rules", LogCategory.Transaction);
            // Category and working category start empty and the results are not used here, so an
            // update changes groups and working group only, never the worker's categories.
            CategoryIdentity defaultCategory = new CategoryIdentity();

            CategoryIdentity defaultWorkingCategory = new CategoryIdentity();

            ResourceIdentityCollection resourceGroups = EvaluateClaimsAndGetAssociatedGroups(provider, allClaims, ref defaultCategory, ref defaultWorkingCategory, ref defaultWorkingGroup);

            // Add the extra settings with the claim rules hash
            if (resourceSettingsSummary.ResourceExtraSettings == null)
            {
                resourceSettingsSummary.ResourceExtraSettings = new ResourceExtraSettings();
            }

            resourceSettingsSummary.ResourceExtraSettings.FederatedSecuritySettings = new ResourceFederatedSecuritySettings();
            resourceSettingsSummary.ResourceExtraSettings.FederatedSecuritySettings.ClaimRulesHash = allClaims.ClaimsHash;
            resourceSettingsSummary.ResourceExtraSettings.FederatedSecuritySettings.ProviderId = provider.Identity.Id;

            using (CoreServiceChannelFactory<IResourceService> resCommunicator = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
            {
                IResourceService resourceService = resCommunicator.CreateChannel();
                // The rule-derived group list replaces the worker's membership as a whole; claims
                // that no longer match therefore drop the groups they granted.
                resourceService.UpdateWorkerResourceGroupsAndSettings(GlobalSettings.SystemSessionId, resourceGroups, resourceSettingsSummary, defaultWorkingGroup);
            }
        }

        /// <summary>
        /// Logs the on user.
        /// </summary>
        /// <param name="protocol">The protocol.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="logOnSettings">The log on settings.</param>
        /// <param name="loggedOnUserSettings">The logged on user settings.</param>
        /// <returns>Returns the client session.</returns>
        public static ClientSession LogOnUser(AuthProviderCallbackProtocol protocol, AuthenticationProvider provider, LogOnSettings logOnSettings, LoggedOnUserSettings loggedOnUserSettings)
        {
            ArgumentValidator.ValidateForNotNull("provider", provider);
            ArgumentValidator.ValidateForNotNull("logOnSettings", logOnSettings);

            LogOnProtocol logOnProtocol = LogOnProtocol.Default;
            ClientSession clientSession = new ClientSession();

            // SmartCard maps to Default, and any protocol not listed also stays Default.
            if (protocol == AuthProviderCallbackProtocol.WAUTH)
            {
                logOnProtocol = LogOnProtocol.WAUTH;
            }
            else if (protocol == AuthProviderCallbackProtocol.SmartCard)
            {
                logOnProtocol = LogOnProtocol.Default;
            }
            else if (protocol == AuthProviderCallbackProtocol.PIV)
            {
                logOnProtocol = LogOnProtocol.PIV;
            }

            // Setup User Identity object
            UserIdentity userIdentity = new UserIdentity
            {
                AuthenticationProvider = provider.Identity,
                LogOnProtocol = logOnProtocol,
                UserId = ShortString(logOnSettings.UserName, 56),
                UnconditionalLogOn = logOnSettings.Unconditional
            };

            // setup client identity object
            ClientIdentity clientIdentity = new ClientIdentity
            {
                UserIdentity = userIdentity
            };

            // login using the client service
            using (CoreServiceChannelFactory<IClientService> clientServiceCommunicator = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
            {
                IClientService clientService = clientServiceCommunicator.CreateChannel();

                clientSession = clientService.LogOn(clientIdentity, provider.Identity, loggedOnUserSettings);
            }

            return clientSession;
        }

        /// <summary>
        /// Gets the resource settings.
        /// </summary>
        /// <param name="matchType">Type of the match.</param>
        /// <param name="logOnSettings">The log on settings.</param>
        /// <returns>Returns the resource settings.</returns>
        public static ResourceExtraSettingsSummary GetResourceSettings(ClaimMatchType matchType, LogOnSettings logOnSettings)
        {
            ArgumentValidator.ValidateForNotNull("logOnSettings", logOnSettings);

            ResourceIdentity resource = new ResourceIdentity();
            ResourceExtraSettingsSummary settings = new ResourceExtraSettingsSummary();

            // For any other match type both fields stay empty and the service is asked for a
            // resource with no key.
            if (matchType == ClaimMatchType.UserID)
            {
                resource.UserId = logOnSettings.UserName;
            }
            else if (matchType == ClaimMatchType.Email)
            {
                resource.EmailAddress = logOnSettings.EmailAddress;
            }

            using (CoreServiceChannelFactory<IResourceService> resourceServiceCommunicator = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
            {
                IResourceService resourceService = resourceServiceCommunicator.CreateChannel();

                try
                {
                    settings = resourceService.GetResourceFederatedSettings(GlobalSettings.SystemSessionId, resource);
                }
                catch (System.ServiceModel.FaultException faultException)
                {
                    // The expected "not found" fault is built here only to get its code name. A
                    // fault with that code is swallowed and an empty summary returned; any other
                    // fault is rethrown unchanged.
                    System.ServiceModel.FaultException v4faultException = (System.ServiceModel.FaultException)ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.UserNotFound), true);

                    if (v4faultException.Code.Name != faultException.Code.Name)
                    {
                        throw;
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Determines whether [are claim or rules modified] [the specified resource extra settings].
        /// </summary>
        /// <param name="resourceExtraSettings">The resource extra settings.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="claimsHash">The claims hash.</param>
        /// <returns>Returns true if the claim and rules are modified.</returns>
        public static bool AreClaimOrRulesModified(ResourceExtraSettings resourceExtraSettings, AuthenticationProvider provider, string claimsHash)
        {
            ArgumentValidator.ValidateForNotNull("provider", provider);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("claimsHash", claimsHash);

            // With no rules configured there is nothing to refresh, so this is always false
            // regardless of the hash.
            if (provider.Settings.UserClaimRules.Rules.Count > 0)
            {
                if (!provider.Settings.RefreshGroupMembershipOnLogon)
                {
                    return false;
                }

                // A worker without stored settings was never evaluated against the rules, so a
                // refresh is forced.
                if (resourceExtraSettings == null)
                {
                    return true;
                }

                // if rules provider is different than the existing one, that means the user should be member of a different group
                if (resourceExtraSettings.FederatedSecuritySettings.ProviderId != provider.Identity.Id)
                {
                    return true;
                }

                // if the provider has been modified since the last time user log on
                if (resourceExtraSettings.FederatedSecuritySettings.ProviderLastModifiedDate < provider.LastModifiedDate)
                {
                    return true;
                }

                // The hash check comes last; provider changes and rule edits force a refresh even
                // when the claims are identical.
                if (resourceExtraSettings.FederatedSecuritySettings.ClaimRulesHash != claimsHash)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Appends the relay state for SAML request.
        /// </summary>
        /// <param name="providerId">The provider id.</param>
        /// <param name="protocol">The protocol.</param>
        /// <param name="origin">The origin.</param>
        /// <param name="relayStates">The relay states.</param>
        /// <param name="signInUrl">The sign in URL.</param>
        /// <param name="relayState">State of the relay.</param>
        private static void AppendRelayStateForSamlRequest(string providerId, AuthProviderCallbackProtocol protocol, string origin, RelayStateCollection relayStates, ref string signInUrl, out RelayState relayState)
        {
            // A fresh Id is generated each time but replaced by an existing one for the same
            // provider, protocol and origin, so repeated sign-ins reuse a single relay entry
            // instead of adding more.
            relayState = new RelayState
            {
                Id = BinaryConverter.GenerateGuid(),
                ProviderId = providerId,
                Protocol = protocol,
                Origin = origin
            };

            RelayState existingRelayState = relayStates.FirstOrDefault(x => x.ProviderId == providerId && x.Protocol == protocol && x.Origin == origin);

            if (existingRelayState != null)
            {
                relayState.Id = existingRelayState.Id;
            }

            // The relay state value is the Id only; provider, protocol and origin are looked up
            // from the collection when the response returns.
            signInUrl += string.Format(CultureInfo.InvariantCulture, "&{0}={1}", "RelayState", relayState.Id);
        }

        /// <summary>
        /// Appends the signature for SAML request.
        /// </summary>
        /// <param name="samlRequestSignatureSettings">The saml request signature settings.</param>
        /// <param name="url">The URL.</param>
        private static void AppendSignatureForSamlRequest(SignatureSettings samlRequestSignatureSettings, ref string url)
        {
            string sigAlgo = Enums.GetXmlDsigUri(samlRequestSignatureSettings.SigningAlgorithm);
            sigAlgo = HttpUtility.UrlEncode(sigAlgo);
            url += string.Format(CultureInfo.InvariantCulture, "&{0}={1}", "SigAlg", sigAlgo);

            // let's build the message to sign
            System.Collections.Specialized.NameValueCollection q = HttpUtility.ParseQueryString(new Uri(url).Query);
            string samlRequest = q["SAMLRequest"];
            string relayState = q["RelayState"];
            // The SAML redirect binding signs exactly "SAMLRequest=..&RelayState=..&SigAlg=.." in
            // that order, leaving RelayState out when it is empty; reordering these breaks
            // verification at the identity provider.
            string msgToSign = !string.IsNullOrEmpty(relayState) ? string.Format(
                CultureInfo.InvariantCulture,
                "SAMLRequest={0}&RelayState={1}&SigAlg={2}",
                HttpUtility.UrlEncode(samlRequest),
                HttpUtility.UrlEncode(relayState),
                sigAlgo) : string.Format(
                        CultureInfo.InvariantCulture,
                        "SAMLRequest={0}&SigAlg={1}",
                        HttpUtility.UrlEncode(samlRequest),
                        sigAlgo);

            // The signature is Base64 over the UTF-8 bytes of the message, then URL encoded
            // because Base64 may contain "+", "/" and "=".
            string signature = HttpUtility.UrlEncode(Convert.ToBase64String(samlRequestSignatureSettings.ComputeSignature(Encoding.UTF8.GetBytes(msgToSign))));
            url = url + string.Format(CultureInfo.InvariantCulture, "&{0}={1}", "Signature", signature);
        }

        /// <summary>
        /// Gets the claim values.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="collection">The collection.</param>
        /// <returns>Returns the claim values.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Needed for logging")]
        private static StringCollection GetClaimValues(string rule, UserClaimCollection collection)
        {
            Logger.LogMessage("Federated Security Logging: Checking Claim for: " + rule, LogCategory.Transaction);
            foreach (UserClaim claim in collection)
            {
                // Claim types are compared case-sensitively and only the first claim of a type is
                // used; RetrieveWsFedClaims groups by type so there is one entry per type.
                if (claim.ClaimType == rule)
                {
                    Logger.LogMessage("Federated Security Logging: Found Claim. Value is: " + string.Join(", ", claim.ClaimValues), LogCategory.Transaction);
                    // The collection returned is the claim's own, not a copy, so callers must not
                    // change it.
                    return claim.ClaimValues;
                }
            }

            Logger.LogMessage("Federated Security Logging: No Claim found with this type", LogCategory.Transaction);
            return new StringCollection();
        }

        /// <summary>
        /// Retrieves the web service federated claims.
        /// </summary>
        /// <returns>Returns the user claim collection.</returns>
        private static UserClaimCollection RetrieveWsFedClaims()
        {
            // The cast returns null for a principal that is not claims-based, and the next step
            // dereferences it, so this relies on the WS-Federation module having set a claims
            // principal.
            ClaimsPrincipal principal = Thread.CurrentPrincipal as ClaimsPrincipal;

            // fetch all claims in categories having the same claim type, but first we need to clear the user claims in the collection
            UserClaimCollection ucc = new UserClaimCollection();

            // An unauthenticated principal gives an empty collection, which later fails the user
            // name and name checks in PopulateLogOnSettings.
            if (principal.Identity.IsAuthenticated)
            {
                IEnumerable<IGrouping<string, Claim>> pgroup = principal.Claims.GroupBy(x => x.Type);

                foreach (IGrouping<string, Claim> group in pgroup)
                {
                    UserClaim uc = new UserClaim();
                    uc.ClaimType = group.Key;
                    uc.ClaimValues.AddRange(group.Select(x => x.Value));
                    ucc.Add(uc);
                }
            }

            return ucc;
        }

        /// <summary>
        /// Text that is longer than the specified length.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="length">The length.</param>
        /// <returns>Returns a string.</returns>
        private static string ShortString(string text, int length)
        {
            string outText;
            // The text must not be null. E.g. a 60-character user name with length 56 keeps the
            // first 56 characters.
            if (text.Length > length)
            {
                outText = text.Substring(0, length);
            }
            else
            {
                outText = text;
            }

            return outText;
        }

        /// <summary>
        /// Checks to see that the log on setting don't break the length requirements.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="logOnSettings">The log on settings.</param>
        private static void CheckLogOnSettingsLength(AuthenticationProvider provider, LogOnSettings logOnSettings)
        {
            // Only the field used to match existing users is checked; a user name longer than 56
            // is rejected when matching on user Id, and an email longer than 320 when matching on
            // email.
            if (provider.Settings.UserClaimMappings.MatchExistingUserTo == ClaimMatchType.UserID)
            {
                if (logOnSettings.UserName.Length > 56)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AUTHPROVIDER_CLAIMLENGTH_ERR);
                }
            }

            if (provider.Settings.UserClaimMappings.MatchExistingUserTo == ClaimMatchType.Email)
            {
                if (logOnSettings.EmailAddress.Length > 320)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AUTHPROVIDER_EMAILLENGTH_ERR);
                }
            }
        }

        /// <summary>
        /// Validates the callback location.
        /// </summary>
        /// <param name="originLocation">The origin location.</param>
        /// <param name="callbackLocation">The callback location.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Inline is fine for tracing")]
        private static void ValidateCallbackLocation(string originLocation, string callbackLocation)
        {
            // Both values must be absolute URIs; a relative or null origin throws here before the
            // host check.
            Uri origin = new Uri(originLocation);
            Uri callback = new Uri(callbackLocation);

            // Only hosts are compared, ignoring case; scheme, port and path may differ between
            // origin and callback.
            if (!origin.Host.Equals(callback.Host, StringComparison.OrdinalIgnoreCase))
            {
                Logger.LogMessage("Federated Security Logging: Origin host does not match redirect host: " + origin.Host + " - " + callback.Host, LogCategory.Transaction);
                throw ExceptionHandler.CreateUserException(ErrorCode.AUTHPROVIDER_INVALID_REDIRECT);
            }
        }

        /// <summary>
        /// Evaluates the claims and get associated groups.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="allClaims">All claims.</param>
        /// <param name="category">The category.</param>
        /// <param name="workingCategory">The working category.</param>
        /// <param name="workingGroup">The working group.</param>
        /// <returns>Returns the resource identity collection.</returns>
        private static ResourceIdentityCollection EvaluateClaimsAndGetAssociatedGroups(AuthenticationProvider provider, UserClaimCollection allClaims, ref CategoryIdentity category, ref CategoryIdentity workingCategory, ref ResourceIdentity workingGroup)
        {
            ResourceIdentityCollection resourceGroups = new ResourceIdentityCollection();

            foreach (UserClaimRule rule in provider.Settings.UserClaimRules.Rules)
            {
                StringCollection claimValues = GetClaimValues(rule.ClaimType, allClaims);
                Logger.LogMessage("Federated Security Logging: Claim Type: " + rule.ClaimType + " | Claim Value: " + string.Join(", ", claimValues), LogCategory.Transaction);
                // A rule matches when its exact value is among the values of its claim type;
                // matching is case-sensitive.
                if (claimValues.Contains(rule.ClaimValue))
                {
                    Logger.LogMessage("Federated Security Logging: Claim matched", LogCategory.Transaction);
                    category = rule.Category != null && !string.IsNullOrEmpty(rule.Category.Id) ? rule.Category : category;
                    workingCategory = rule.WorkingCategory != null && !string.IsNullOrEmpty(rule.WorkingCategory.Id) ? rule.WorkingCategory : workingCategory;
                    workingGroup = rule.WorkerGroup != null && !string.IsNullOrEmpty(rule.WorkerGroup.Id) ? rule.WorkerGroup : workingGroup;
                    if (rule.Groups.Count > 0)
                    {
                        // Groups from every matching rule are collected, so a group named by
                        // several rules appears more than once.
                        resourceGroups.AddRange(rule.Groups);
                    }
                }
            }

            return resourceGroups;
        }

        /// <summary>
        /// this function set the variable of the type Resource ID for a process.
        /// </summary>
        /// <param name="processIdentity"> Process identify is the identification of the process that is running </param>
        /// <param name="resourceId"> Resource ID is the ID of the the resource that is running the process </param>
        /// <returns> return the variable of ProcesssInitialization </returns>
        private static ProcessInitialization getResIdInitVar(ProcessIdentity processIdentity, string resourceId)
        {
            ProcessInitialization init = new ProcessInitialization();
            // The process is expected to declare an input variable named RESOURCEID to receive the
            // new worker's Id.
            JobVariable resIdVar = new JobVariable { Id = "RESOURCEID", Value = resourceId };
            init.InputVariables.Add(resIdVar);
            return init;
        }
    }
}
