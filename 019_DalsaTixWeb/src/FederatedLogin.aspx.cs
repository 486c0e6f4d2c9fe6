#region Using Directives


using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Authentication;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Authentication.Saml;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Integration.Common.Utilities;

#endregion

namespace DalsaTix.Web
{
    /// <summary>
    /// FederatedLogin Controller.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login", Justification = "This is the preffered name for this class")]
    public partial class FederatedLogin : Page
    {
        #region Constants and Fields

        /// <summary>
        /// Javascript code fragment to be used in setting the session id.
        /// </summary>
        private const string SetSessionIDJS = @"
                sessionStorage.SESSION_ID = '{0}';
                // set this to true so that the origin form's session variable initialization will not overwrite the above set session id.
                sessionStorage.initialisedSessionVariables = true;";

        private string allClaimsConstant = "allClaims";

        private string providerIdConstant = "providerId";

        private string protocolConstant = "protocol";

        private string originConstant = "origin";

        private string unconditionalConstant = "unconditional";

        private string nameId = "nameId";

        private string sessionIndex = "sessionIndex";

        private string encryptedAssertionsResponseString = string.Empty;

        private string userClaimsArray = "ArrayOfUserClaim";

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// This function wraps the HTML code. Page_Load is typically used to designate all initialization happening for page load.
        /// </summary>
        /// <param name="sender">sender parameter</param>
        /// <param name="e">eventargs parameter</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to process just in case")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        protected void Page_Load(object sender, EventArgs e)
        {
            // All panels start hidden on every request. UserManualEntryRequired turns back on only
            // the ones the provider needs.
            this.HideFields();
            string providerId;
            // This default is always overwritten by either branch below.
            string protocol = AuthProviderCallbackProtocol.OAuth2.ToString();
            string origin;
            AuthenticationProvider provider;
            UserClaimCollection allClaims;
            LogOnSettings allLogOnSettings;
            try
            {
                if (this.IsPostBack)
                {
                    providerId = this.ViewState[this.providerIdConstant] as string;
                    protocol = this.ViewState[this.protocolConstant] as string;
                    origin = this.ViewState[this.originConstant] as string;
                }
                else
                {
                    this.PopulateProviderIdAndOrigin(out providerId, out protocol, out origin);
                }

                if (!string.IsNullOrEmpty(providerId))
                {
                    provider = GlobalSettings.AuthenticationProviders.GetAuthenticationProvider(providerId);
                    allClaims = new UserClaimCollection();
                    LoggedOnUserSettings loggedOnUserSettings = new LoggedOnUserSettings();
                    // GetAllClaims may replace loggedOnUserSettings, including with null, and it
                    // writes the response string through the field.
                    allClaims = this.GetAllClaims(provider, ref loggedOnUserSettings, ref this.encryptedAssertionsResponseString);
                    allLogOnSettings = FederatedAuthentication.PopulateLogOnSettings(provider, allClaims, new LogOnSettings());

                    // If an earlier log on attempt said that a login is unconditional, record this so that the failing login can know about it.
                    allLogOnSettings.Unconditional = this.ViewState[this.unconditionalConstant] != null;

                    // The first request, or a retry marked unconditional, matches or provisions
                    // straight from the claims. Any other postback comes from the manual-entry
                    // form, so the typed values are collected first.
                    if (!this.IsPostBack || allLogOnSettings.Unconditional)
                    {
                        this.CreateAndLogOnUser(provider, allLogOnSettings, allClaims, protocol, origin, loggedOnUserSettings);
                    }
                    else
                    {
                        LogOnSettings collectedSettings = this.CollectLogOnSettings(provider, allLogOnSettings);
                        this.ValidateUserInformationAndLogOn(allClaims, collectedSettings, provider, protocol, origin, loggedOnUserSettings);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProviderIdNull, null);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessage(ex, ExceptionLevel.Error);
            }
        }

        /// <summary>
        /// This function executes after Page load. This is used in a scenario where logon is possible to the service.
        /// </summary>
        /// <param name="sender">sender parameter</param>
        /// <param name="e">eventargs parameter</param>
        protected void LogOn_Click(object sender, EventArgs e)
        {
            // The provider id comes from ViewState, stored on the first load, because the query
            // string may not be present on a postback.
            string providerId = this.ViewState[this.providerIdConstant] as string;
            if (!string.IsNullOrEmpty(providerId))
            {
                AuthenticationProvider provider = GlobalSettings.AuthenticationProviders.GetAuthenticationProvider(providerId);
                this.UserManualEntryRequired(provider);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This functions wraps the LogOn function
        /// </summary>
        /// <param name="provider">authentication provider</param>
        /// <param name="logOnSettings">log on settings</param>
        /// <param name="callbackProtocol">protocol for the provider.</param>
        /// <param name="origin">the origin server url</param>
        /// <param name="loggedOnUserSettings">logged on user settings</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to process just in case")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        private void AttemptLogOn(AuthenticationProvider provider, LogOnSettings logOnSettings, string callbackProtocol, string origin, LoggedOnUserSettings loggedOnUserSettings)
        {
            ClientSession clientSession = null;
            // Enum.Parse runs outside the try block below. An empty or unknown protocol throws
            // here, and the exception is handled by the caller's catch in Page_Load.
            AuthProviderCallbackProtocol protocol = (AuthProviderCallbackProtocol)Enum.Parse(typeof(AuthProviderCallbackProtocol), callbackProtocol);
            try
            {
                if (provider.EndpointType == AuthProviderEndpointType.Saml)
                {
                    clientSession = FederatedAuthentication.LogOnUser(protocol, provider, logOnSettings, loggedOnUserSettings);
                }
                else if (provider.EndpointType == AuthProviderEndpointType.OAuth2POST)
                {
                    // OAuth log on never receives logged-on user settings; those are used only for
                    // SAML provider log off.
                    clientSession = FederatedAuthentication.LogOnUser(protocol, provider, logOnSettings, null);
                }

                // A null session, or one that is not valid, makes the redirect do nothing.
                this.RedirectUserToOrigin(clientSession, protocol, origin);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                // custom security exception only thrown if trying to provision a suspended account
                if (fex.Code.Name.Equals("-2147199309", StringComparison.OrdinalIgnoreCase))
                {
                    // This flag survives in ViewState. On the next postback, Page_Load sets
                    // LogOnSettings.Unconditional and goes straight back through
                    // CreateAndLogOnUser instead of the manual-entry path.
                    this.ViewState[this.unconditionalConstant] = true;
                    UserException newUserEx = ExceptionHandler.CreateUserException(ErrorCode.FederatedSuspendedLoginFailed, null);
                    this.ShowMessage(newUserEx, ExceptionLevel.Warning);
                }
                else if (fex.Code.Name.Equals("-2147198848", StringComparison.OrdinalIgnoreCase))
                {
                    UserException newUserEx = ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFoundLogonFailedWithDetail, fex, new object[] { fex.Message });
                    this.ShowMessage(newUserEx, ExceptionLevel.Warning);
                }
                else
                {
                    this.ShowMessage(fex, ExceptionLevel.Error);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessage(ex, ExceptionLevel.Error);
            }
        }

        /// <summary>
        /// This function is responsible for redirecting the logged in user to the origin url.
        /// </summary>
        /// <param name="clientSession">client session.</param>
        /// <param name="protocol">the callback protocol</param>
        /// <param name="origin">origin url</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Inline is fine in this scenario")]
        private void RedirectUserToOrigin(ClientSession clientSession, AuthProviderCallbackProtocol protocol, string origin)
        {
            if (!string.IsNullOrEmpty(origin) && clientSession != null && clientSession.Session.IsValid)
            {
                if (protocol == AuthProviderCallbackProtocol.OAuth2)
                {
                    // Add the session cookie directly to the response
                    this.AddSessionCookie(clientSession.Session.SessionId);
                    CookieHelper.AddCSRFTokenCookie("CSRFDesignerToken", clientSession.Session.SessionId);
                }
                else
                {
                    CookieHelper.AddCSRFTokenCookie("CSRFGenericToken", clientSession.Session.SessionId);
                }
                
                Uri originServerUri = new Uri(origin);
                // Only same-host origins are followed, so the script below can never send the user
                // to another host. The host is compared and the scheme must be http or https; the
                // port is not checked. A relative
                // or malformed origin makes the Uri constructor throw, and Page_Load's catch
                // handles it.
                if ((originServerUri.Scheme != Uri.UriSchemeHttp && originServerUri.Scheme != Uri.UriSchemeHttps) || !HttpContext.Current.Request.Url.Host.Equals(originServerUri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    Logger.LogMessage("Federated Security Logging: Origin host does not match redirect host: " + originServerUri.Host + " - " + HttpContext.Current.Request.Url.Host, LogCategory.Debug);
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRedirectOrigin, null);
                }

                // if closeOnSucess then we must close the login and return 
                if (Convert.ToBoolean(HttpUtility.ParseQueryString(origin.IndexOf("?", StringComparison.OrdinalIgnoreCase) > -1 ? origin.Substring(origin.IndexOf("?", StringComparison.OrdinalIgnoreCase) + 1) : string.Empty).Get("closeOnSuccess"), CultureInfo.InvariantCulture))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "closeOnSuccessKey", "self.close();", true);
                }
                else
                {
                    string js = string.Empty;
                    if (protocol == AuthProviderCallbackProtocol.Saml2 || protocol == AuthProviderCallbackProtocol.Saml2Redirect)
                    {
                        // Mimic the behaviour of a form postback. Each postback results in a new session id. Session.Ticket has the new session id in viewstate. Pass that session ID to the origin server.
                        if (!clientSession.SessionIdStoredAsCookie)
                        {
                            // This runs only when the session id is not already carried by a
                            // cookie. The id goes into sessionStorage for the origin page to pick
                            // up.
                            js = string.Format(CultureInfo.InvariantCulture, SetSessionIDJS, clientSession.Session.SessionId);
                        }
                        // The origin page can use this flag to tell that it was reached after a
                        // successful provider log on.
                        origin = origin.AppendQueryString("ProviderLogOnSucceeded", "true");
                    }

                    // JavaScriptStringEncode escapes quotes and backslashes in origin, so the URL
                    // stays inside the single-quoted script literal. For SAML, any session-id
                    // script from above comes first, so sessionStorage is set before navigation.
                    js = js + string.Format(CultureInfo.InvariantCulture, "window.location = '{0}';", HttpUtility.JavaScriptStringEncode(origin));
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "redirectKey", js, true);
                }
            }
        }

        /// <summary>
        /// This function loads a saml response from its base64 encoded form.
        /// </summary>
        /// <param name="samlResponse">saml response</param>
        /// <returns>Response instance</returns>
        private Response ProcessSamlResponse(string samlResponse)
        {
            Response response = new Response();
            response.LoadXmlFromBase64(samlResponse);
            return response;
        }

        /// <summary>
        /// This function collects the users collected user inputs and constructs the logon settings required to log on the users.
        /// </summary>
        /// <param name="provider">provider object</param>
        /// <param name="requiredSettings">required logon settings.</param>
        /// <returns>LogOnSettings object</returns>
        private LogOnSettings CollectLogOnSettings(AuthenticationProvider provider, LogOnSettings requiredSettings)
        {
            LogOnSettings collectedSettings = new LogOnSettings();
            UserClaimMappings mappings = provider.Settings.UserClaimMappings;
            // Only fields the provider marks as manual take the typed value; the others keep the
            // value mapped from the claims.
            collectedSettings.UserName = mappings.UserNameMapping.InputManually ? this.txtUserName.Text : requiredSettings.UserName;
            collectedSettings.EmailAddress = mappings.EmailAddressMapping.InputManually ? this.txtEmailAddress.Text : requiredSettings.EmailAddress;
            collectedSettings.Name = mappings.NameMapping.InputManually ? this.txtName.Text : requiredSettings.Name;
            return collectedSettings;
        }

        /// <summary>
        /// This function is a helper function to help with the showing and hiding of the relevant input controls.
        /// </summary>
        /// <param name="provider">authentication provider</param>
        /// <returns>bool</returns>
        private bool UserManualEntryRequired(AuthenticationProvider provider)
        {
            // This returns true if at least one field needs typing, and makes each of those panels
            // visible as a side effect.
            bool userInputNeeded = false;
            UserClaimMappings mappings = provider.Settings.UserClaimMappings;
            if (mappings.UserNameMapping.InputManually)
            {
                this.divUserName.Visible = true;
                userInputNeeded = true;
            }

            if (mappings.EmailAddressMapping.InputManually)
            {
                this.divEmail.Visible = true;
                userInputNeeded = true;
            }

            if (mappings.NameMapping.InputManually)
            {
                this.divName.Visible = true;
                userInputNeeded = true;
            }

            return userInputNeeded;
        }

        /// <summary>
        /// This function converts the collected claims to string in xml format.
        /// </summary>
        /// <param name="claims">user claims</param>
        /// <returns>string in xml format</returns>
        private string CopyClaims(UserClaimCollection claims)
        {
            using (TextWriter writer = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
            {
                // The same serializer type is used in RetrieveClaims, so the XML written here can
                // be read back there.
                XmlSerializer serializer = new XmlSerializer(typeof(UserClaimCollection));
                serializer.Serialize(writer, claims);
                return writer.ToString();
            }
        }

        /// <summary>
        /// This function copies the xml in string format into an instance of UserClaimCollection
        /// </summary>
        /// <param name="claims">user claims in xml format</param>
        /// <returns>UserClaimCollection</returns>
        private UserClaimCollection RetrieveClaims(string claims)
        {
            using (StringReader reader = new StringReader(claims))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(UserClaimCollection));
                return (UserClaimCollection)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// This function first attempts to check if a user exists. If the user already exists the function updates the user collection of claims with the latest claims from the remote assertion. If the user
        /// doesnt exist the necessary data of the user is assigned as control values.
        /// </summary>
        /// <param name="provider">authentication provider</param>
        /// <param name="logOnSettings">logon settings, set to null if the resource doesnt exist</param>
        /// <param name="allClaims">all claims</param>
        /// <param name="protocol">the callback protocol</param>
        /// <param name="origin">origin url</param>
        /// <param name="loggedOnUserSettings">logged on user settings</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Needed for logging")]
        private void CreateAndLogOnUser(AuthenticationProvider provider, LogOnSettings logOnSettings, UserClaimCollection allClaims, string protocol, string origin, LoggedOnUserSettings loggedOnUserSettings)
        {
            Logger.LogMessage("Federated Security Logging: Check if user exists", LogCategory.Debug);
            ResourceExtraSettingsSummary resourceExtraSettings = FederatedAuthentication.GetResourceSettings(provider.Settings.UserClaimMappings.MatchExistingUserTo, logOnSettings);

            bool resourceExists = !string.IsNullOrEmpty(resourceExtraSettings.Resource.Id);

            string claimsAsString = this.CopyClaims(allClaims);
            // The hash covers the serialized claims, salted with the provider identity id and the
            // global security key. The same claims from the same provider always give the same
            // value, and that value is compared with the stored one to detect changes.
            allClaims.ClaimsHash = new ScryptHashGenerator().GenerateHash(claimsAsString, provider.Identity.Id, GlobalSettings.SecurityKey);

            if (!resourceExists)
            {
                Logger.LogMessage("Federated Security Logging: Existing user not found", LogCategory.Debug);
                // When any field must be typed by hand, nothing is provisioned on this request.
                // The input panels are now visible, and the work continues on the postback.
                if (!this.UserManualEntryRequired(provider))
                {
                    FederatedAuthentication.ProvisionUser(provider, logOnSettings, allClaims);
                    this.AttemptLogOn(provider, logOnSettings, protocol, origin, loggedOnUserSettings);
                }
            }
            else
            {
                Logger.LogMessage("Federated Security Logging: Existing user found", LogCategory.Debug);
                // For an existing account, the stored user id and name replace whatever the claims
                // supplied.
                logOnSettings.UserName = resourceExtraSettings.Resource.UserId;
                logOnSettings.Name = resourceExtraSettings.Resource.Name;

                // if the hash is different we need to re-evaluate the actions for the user
                if (FederatedAuthentication.AreClaimOrRulesModified(resourceExtraSettings.ResourceExtraSettings, provider, allClaims.ClaimsHash))
                {
                    // add or remove the user to groups or positions based on the assertion changes
                    FederatedAuthentication.EvaluateRulesAndUpdateResource(provider, allClaims, resourceExtraSettings);
                }

                this.AttemptLogOn(provider, logOnSettings, protocol, origin, loggedOnUserSettings);
            }
        }

        /// <summary>
        /// This function validates the collected user information for empty email field and displays error messages in case they do not match a well formed email. It executes further down the
        /// line to provision a user and then logon or just logon an already existing user.
        /// </summary>
        /// <param name="allClaims">all claims</param>
        /// <param name="allLogOnSettings">all required logon settings</param>
        /// <param name="provider">authentication provider</param>
        /// <param name="protocol">the callback protocol</param>
        /// <param name="origin">origin url</param>
        /// <param name="loggedOnUserSettings">logged on user settings</param>
        private void ValidateUserInformationAndLogOn(UserClaimCollection allClaims, LogOnSettings allLogOnSettings, AuthenticationProvider provider, string protocol, string origin, LoggedOnUserSettings loggedOnUserSettings)
        {
            // The check is deliberately made against the opposite field. When accounts are matched
            // by email, the user name must be unused, and otherwise the email must be. This
            // prevents a new account from colliding with an existing one on the field the user
            // typed.
            ClaimMatchType userMatchType = provider.Settings.UserClaimMappings.MatchExistingUserTo == ClaimMatchType.Email ? ClaimMatchType.Username : ClaimMatchType.Email;

            if (!FederatedAuthentication.DoesResourceExist(userMatchType, allLogOnSettings))
            {
                // A malformed email is rejected only when email is the field being checked.
                // Nothing is provisioned in that case, and the form stays visible.
                if (userMatchType == ClaimMatchType.Email && !this.CheckEmailFormatStrict(allLogOnSettings.EmailAddress))
                {
                    this.txtEmailAddress.CssClass = "box required";
                    UserException newUserEx = ExceptionHandler.CreateUserException(ErrorCode.UserEmailMalformedCheckClaims, null);
                    this.ShowMessage(newUserEx, ExceptionLevel.Warning);
                }
                else
                {
                    string claimsAsString = this.CopyClaims(allClaims);
                    allClaims.ClaimsHash = new ScryptHashGenerator().GenerateHash(claimsAsString, provider.Identity.Id, GlobalSettings.SecurityKey);
                    FederatedAuthentication.ProvisionUser(provider, allLogOnSettings, allClaims);
                    this.AttemptLogOn(provider, allLogOnSettings, protocol, origin, loggedOnUserSettings);
                }
            }
            else
            {
                if (userMatchType == ClaimMatchType.Email)
                {
                    this.txtEmailAddress.CssClass = "box required";
                    UserException newUserEx = ExceptionHandler.CreateUserException(ErrorCode.InvalidEmailUsedCheckClaims, null);
                    this.ShowMessage(newUserEx, ExceptionLevel.Warning);
                }
                else
                {
                    this.txtUserName.CssClass = "box required";
                    UserException newUserEx = ExceptionHandler.CreateUserException(ErrorCode.InvalidUserNameUsedCheckClaims, null);
                    this.ShowMessage(newUserEx, ExceptionLevel.Warning);
                }
            }
        }

        /// <summary>
        /// This function is used to populate provider id and origin.
        /// </summary>
        /// <param name="providerId">provider id</param>
        /// <param name="protocol">the protocol</param>
        /// <param name="origin">origin url</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        private void PopulateProviderIdAndOrigin(out string providerId, out string protocol, out string origin)
        {
            // Missing values become empty strings, never null.
            providerId = string.IsNullOrEmpty(this.Request.QueryString["Id"]) ? string.Empty : this.Request.QueryString["Id"];
            protocol = string.IsNullOrEmpty(this.Request.QueryString["Protocol"]) ? string.Empty : this.Request.QueryString["Protocol"];
            origin = string.IsNullOrEmpty(this.Request.QueryString["Origin"]) ? string.Empty : this.Request.QueryString["Origin"];
            // The referrer's wreply is tried only when the query string supplied none of the three
            // values. This covers the return trip after logging off the identity provider.
            if (string.IsNullOrEmpty(providerId) &&
                string.IsNullOrEmpty(protocol) &&
                string.IsNullOrEmpty(origin) &&
                this.Request.UrlReferrer != null)
            {
                // the federated security redirect just logs off the identity provider, so it returns to this page with URL representing what was passed to redirect
                string wreply = HttpUtility.ParseQueryString(this.Request.UrlReferrer.Query).Get("wreply");
                if (!string.IsNullOrEmpty(wreply))
                {
                    Uri uri = new Uri(wreply);
                    protocol = HttpUtility.ParseQueryString(uri.Query).Get("Protocol");
                    providerId = HttpUtility.ParseQueryString(uri.Query).Get("Id");
                    origin = HttpUtility.ParseQueryString(uri.Query).Get("Origin");
                }
            }

            // The relay state is the last source, used only when both the query string and the
            // wreply gave nothing.
            if (string.IsNullOrEmpty(providerId) &&
                string.IsNullOrEmpty(protocol) &&
                string.IsNullOrEmpty(origin))
            {
                this.PopulateProviderIdAndOriginFromRelayState(out providerId, out protocol, out origin);
            }

            // The values are stored so that postbacks, and LogOn_Click, can recover them without
            // the original query string.
            this.ViewState[this.providerIdConstant] = providerId;
            this.ViewState[this.protocolConstant] = protocol;
            this.ViewState[this.originConstant] = origin;
        }

        /// <summary>
        /// This function is used to populate provider id, protocol and origin from the relay state
        /// </summary>
        /// <param name="providerId">provider id</param>
        /// <param name="protocol">The protocol</param>
        /// <param name="origin">The origin</param>
        private void PopulateProviderIdAndOriginFromRelayState(out string providerId, out string protocol, out string origin)
        {
            // Every out value starts empty, so an absent or unparsable relay state leaves all
            // three empty and Page_Load reports ProviderIdNull.
            providerId = protocol = origin = string.Empty;
            string relayStateParam = this.Request.Form["RelayState"];

            if (string.IsNullOrEmpty(relayStateParam))
            {
                return;
            }

            // RelayState takes one of two forms. A GUID names a cookie holding the JSON relay
            // state. Anything else is parsed as a URL carrying Id, Protocol and Origin in its
            // query.
            if (BinaryConverter.IsValidGuid(relayStateParam))
            {
                var cookie = CookieHelper.GetCookie(string.Format(CultureInfo.InvariantCulture, "_RELAY_STATE_{0}", relayStateParam));
                if (cookie == null)
                {
                    // A GUID relay state with no matching cookie is an error rather than a silent
                    // fallback to empty values.
                    throw ExceptionHandler.CreateUserException(ErrorStringResources.RelayStateCookieNotFound);
                }

                RelayState relayState = JsonConverter.ConvertFromJson<RelayState>(cookie.Value, false, false, false);

                var protocolObj = relayState.Protocol;
                protocol = protocolObj.ToString();
                providerId = relayState.ProviderId;
                origin = relayState.Origin;
            }
            else
            {
                Uri uri;

                if (Uri.TryCreate(relayStateParam, UriKind.RelativeOrAbsolute, out uri))
                {
                    NameValueCollection queryString = HttpUtility.ParseQueryString(uri.Query);
                    providerId = string.IsNullOrEmpty(queryString["Id"]) ? string.Empty : queryString["Id"];
                    protocol = string.IsNullOrEmpty(queryString["Protocol"]) ? string.Empty : queryString["Protocol"];
                    origin = string.IsNullOrEmpty(queryString["Origin"]) ? string.Empty : queryString["Origin"];
                }
            }
        }

        /// <summary>
        /// This function returns a collection of all the collected user claims. The user claims collected is decided by the configuration details of an AuthenticationProvider.
        /// </summary>
        /// <param name="provider">An instance of AuthenticationProvider that details the provider.</param>
        /// <param name="loggedOnUserSettings">The logged on user settings, used to log off the user from SAML2 post providers.</param>
        /// <param name="encryptedAssertionsResponseString">The response string, passed by reference for delayed decryption if needed.</param>
        /// <returns>Collection of user claims based on the settings for the provider.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        private UserClaimCollection GetAllClaims(AuthenticationProvider provider, ref LoggedOnUserSettings loggedOnUserSettings, ref string encryptedAssertionsResponseString)
        {
            UserClaimCollection allClaims = new UserClaimCollection();
            Response response = null;
            string samlResponse = string.Empty;

            // If the provider requires us to validate the response signature, we can't possibly decrypt an assertion because the validation needs to use the encrypted response.
            bool providesEncryptedAssertions = provider.Settings.ResponseDecryption?.AssertionDecryptionSettings?.Count > 0;

            // The SAML response is read from the form only on the first request. Postbacks rebuild
            // the claims from ViewState instead, because the form field is no longer present.
            if (provider.EndpointType == AuthProviderEndpointType.Saml && !this.IsPostBack)
            {
                // saml response parameter is not available for autosubmit
                samlResponse = this.Request.Form["SAMLResponse"];
                response = this.ProcessSamlResponse(samlResponse);
                // The signature is checked before any assertion is decrypted, since the check
                // needs the response as it arrived.
                response.ValidateSignature(provider.CertificatesToBeUsedForResponseValidation);

                // When the provider encrypts its assertions, the response string is kept so that
                // it can be decrypted again on a postback instead of being stored as plain claims.
                this.encryptedAssertionsResponseString = response.VerifyAndDecryptAssertionIfNeeded(provider.Identity, providesEncryptedAssertions);

                // If configured, logout and store the NameID and sessionIndex in Viewstate.
                loggedOnUserSettings = response.Validate(provider.Issuer);

                // The name id and session index are kept only when the provider is configured for
                // log off; otherwise the settings are dropped and log on gets null.
                if (!provider.Settings.LogOffProvider)
                {
                    loggedOnUserSettings = null;
                }
            }

            if (this.IsPostBack)
            {
                string viewStateClaimsOrSaml = this.ViewState[this.allClaimsConstant] as string;

                // Are these claims or a SAML response?
                if (viewStateClaimsOrSaml.Contains(this.userClaimsArray))
                {
                    allClaims = this.RetrieveClaims(viewStateClaimsOrSaml);
                }
                else
                {
                    response = this.ProcessSamlResponse(viewStateClaimsOrSaml);

                    // The viewstateClaimsOrSaml contains encrypted assertions if the provider settings requires that we verify the signature.
                    this.encryptedAssertionsResponseString = response.VerifyAndDecryptAssertionIfNeeded(provider.Identity, providesEncryptedAssertions);

                    allClaims = FederatedAuthentication.GetClaims(provider.EndpointType, response);
                }

                // The log-off details are rebuilt from ViewState, because the SAML response that
                // first supplied them is not posted again.
                if (provider.Settings.LogOffProvider && provider.EndpointType == AuthProviderEndpointType.Saml)
                {
                    // logout from the identity provider is done after login or create as the nameid is needed to logoff, so its in the viewstate at this point
                    loggedOnUserSettings = new LoggedOnUserSettings();
                    loggedOnUserSettings.ProviderLogOffDetails = new FederatedProviderLogOffSettings();
                    loggedOnUserSettings.ProviderLogOffDetails.NameId = this.ViewState[this.nameId] as string;
                    loggedOnUserSettings.ProviderLogOffDetails.SessionIndex = this.ViewState[this.sessionIndex] as string;
                }
            }
            else
            {
                allClaims = FederatedAuthentication.GetClaims(provider.EndpointType, response);

                // The response string is stored in preference to the plain claims, so that
                // encrypted assertions are never placed in ViewState in decrypted form.
                if (!string.IsNullOrEmpty(this.encryptedAssertionsResponseString))
                {
                    this.ViewState[this.allClaimsConstant] = this.encryptedAssertionsResponseString;
                }
                else
                {
                    this.ViewState[this.allClaimsConstant] = this.CopyClaims(allClaims);
                }

                // The same condition is used when reading these values back on postback, so the
                // keys are always written and read in pairs.
                if (provider.Settings.LogOffProvider && provider.EndpointType == AuthProviderEndpointType.Saml)
                {
                    this.ViewState[this.nameId] = loggedOnUserSettings.ProviderLogOffDetails.NameId;
                    this.ViewState[this.sessionIndex] = loggedOnUserSettings.ProviderLogOffDetails.SessionIndex;
                }
            }

            return allClaims;
        }

        /// <summary>
        /// This function hides the input controls
        /// </summary>
        private void HideFields()
        {
            this.divEmail.Visible = false;
            this.divName.Visible = false;
            this.divUserName.Visible = false;
        }

        /// <summary>
        /// This function shows a users controlled message for error conditions
        /// </summary>
        /// <param name="ex">The exception that was raised.</param>
        /// <param name="exceptionLevel">The exceptionlevel that determines the color of the message.</param>
        private void ShowMessage(Exception ex, ExceptionLevel exceptionLevel)
        {
            this.messageBox.CssClass = exceptionLevel.ToString();
            this.messageBoxText.Text = ExceptionHandler.GetMessageTextBasedOnExceptionType(ex);

            this.txtName.Width = 225;
            this.txtEmailAddress.Width = 225;
            this.txtUserName.Width = 225;

            // Only errors are reported as faults and hide the log on form. Warnings leave the form
            // visible so that the user can correct the input and post again.
            if (exceptionLevel == ExceptionLevel.Error)
            {
                ExceptionHandler.ProcessExceptionAsFault(ex, true);
                this.logOnContainer.CssClass = "hidden";
            }
        }

        /// <summary>
        /// This language function checks if a string is a well formatted email.
        /// </summary>
        /// <param name="emailValue">The email to check.</param>
        /// <returns>
        /// A boolean value.
        /// </returns>
        private bool CheckEmailFormatStrict(string emailValue)
        {
            Regex emailRegex = new Regex(@"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$");
            return emailRegex.IsMatch(emailValue);
        }

        /// <summary>
        /// This function adds the session cookie for the Designer application.
        /// </summary>
        /// <param name="sessionId">session id</param>
        private void AddSessionCookie(string sessionId)
        {
            // The existing cookie is removed first, so that only one SESSION_ID cookie is sent.
            CookieHelper.RemoveCookie("SESSION_ID");
            HttpCookie cookie = CookieHelper.CreateCookie("SESSION_ID", sessionId);

            // Since the password is never passed from Designer to the Server, no need to make this intermediary
            // cookie secure.
            cookie.HttpOnly = true;
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        #endregion
    }
}
