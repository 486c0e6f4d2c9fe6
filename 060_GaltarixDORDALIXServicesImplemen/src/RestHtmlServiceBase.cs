/*
 * Base for the HTML-serving REST services, with three kinds of helper. Password fields of admin
 * destinations are masked with asterisks in place. Localization packages are built by choosing one
 * culture from the Accept-Language header, then returning every string key of a resource manager
 * with its value in that culture. RedirectRelative answers with a 302 to a path resolved below the
 * channel's own address, using the host the client addressed.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Resources;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;
using System.Web;
using System.Web.Security;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.Localization;
using Galtarix.Common.Utils.Parsing.Http;
using Galtarix.Common.Utils.Wcf;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts.Administrative;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.DORDALIX.WCF;
using Galtarix.TaldeRo.DORDALIX.Common;
using DataLayerSettings = Galtarix.DORDALIX.Services.Implementation.Resources.DataLayerSettings;

#endregion

namespace Galtarix.DORDALIX.Services.Implementation
{
    public class RestHtmlServiceBase : WCFServiceBase
    {
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof (RestHtmlServiceBase));

        internal static string GetPasswordMask(string password)
        {
            // Length-preserving mask, e.g. 'secret' becomes '******'. Null or empty gives five
            // asterisks, but the ObscurePassword overloads leave empty values unchanged and never
            // call it with one.
            return !String.IsNullOrEmpty(password) ? new string('*', password.Length) : "*****";
        }

        /// <summary>
        /// Masks one destination's password in place; a null destination is ignored.
        /// </summary>
        internal static void ObscurePassword(AdminDestination adminDestination)
        {
            if (adminDestination == null)
            {
                return;
            }

            adminDestination.AuthPassword = !string.IsNullOrEmpty(adminDestination.AuthPassword) ? 
                                            GetPasswordMask(adminDestination.AuthPassword) : 
                                            adminDestination.AuthPassword;
        }

        /// <summary>
        /// Masks every destination in the list in place; a null list is ignored.
        /// </summary>
        internal static void ObscurePassword(IList<AdminDestination> adminDestinations)
        {
            if (adminDestinations == null)
            {
                return;
            }

            foreach (var adminDestination in adminDestinations)
            {
                adminDestination.AuthPassword = !string.IsNullOrEmpty(adminDestination.AuthPassword) ? 
                                                GetPasswordMask(adminDestination.AuthPassword) : 
                                                adminDestination.AuthPassword;
            }
        }

        /// <summary>
        /// Masks only fields flagged IsObscured and writes the mask to both Value and DisplayValue,
        /// so neither keeps the original text.
        /// </summary>
        internal static void ObscurePassword(IList<AdminDestinationField> adminDestinationFields)
        {
            if (adminDestinationFields == null)
            {
                return;
            }

            foreach (var adminDestinationField in adminDestinationFields)
            {
                if (adminDestinationField.IsObscured)
                {
                    string maskedPassword = !string.IsNullOrEmpty(adminDestinationField.Value.Value) ?
                                            GetPasswordMask(adminDestinationField.Value.Value) :
                                            adminDestinationField.Value.Value;

                    adminDestinationField.Value.Value = maskedPassword;
                    adminDestinationField.Value.DisplayValue = maskedPassword;
                }
            }
        }

        protected virtual IList<KeyValuePair<string, string>> GetLocalizationPackage(ResourceManager resourceManager)
        {
            // The header is logged before a culture is chosen from it.
            string acceptLanguages = WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.AcceptLanguage];
            Logger.Debug("Requesting localization package with Accept-Language header: {0}", acceptLanguages);
            return GetLocalizationPackage(acceptLanguages, resourceManager);
        }

        /// <summary>
        /// Takes the first language, in the order the parser returns them, that is English or has
        /// resources. If the parsed list is ja then fr and only French resources exist, fr is
        /// chosen. With no match, the thread's current UI culture is used.
        /// </summary>
        private IList<KeyValuePair<string, string>> GetLocalizationPackage(string acceptLanguages, ResourceManager resourceManager)
        {
            // parse accept language values
            var parser = new HttpAcceptLanguageParser();
            IList<HttpAcceptLanguage> languages = parser.ParseAcceptLanguages(acceptLanguages);
            var cultures = new ResourceCultures(resourceManager);
            // by default use the default UI culture for localization.
            CultureInfo cultureToUse = null;
            foreach (HttpAcceptLanguage language in languages)
            {
                CultureInfo culture = language.CultureInfo;
                // The DORDALIX Web clients has not been translated in the "en" or "en-US"
                // so to get the real English text we are stripping out everything from 
                // the language information.
                if (culture.Equals(CultureInfo.GetCultureInfo("en")) ||
                    culture.Equals(CultureInfo.GetCultureInfo("en-US")))
                {
                    cultureToUse = CultureInfo.InvariantCulture;
                    break;
                }

                if (cultures.IsCultureAvalable(culture))
                {
                    cultureToUse = culture;
                    break;
                }
            }

            if (cultureToUse == null)
            {
                cultureToUse = Thread.CurrentThread.CurrentUICulture;
            }

            return GetLocalizationPackage(cultureToUse, resourceManager);
        }

        /// <summary>
        /// Keys come from the invariant resource set, loaded if needed, so each neutral key appears
        /// once. Each value is fetched for the given culture, and ResourceManager falls back to the
        /// neutral text where that culture lacks a key. Non-string resources are skipped.
        /// </summary>
        private IList<KeyValuePair<string, string>> GetLocalizationPackage(CultureInfo culture, ResourceManager resourceManager)
        {
            // Get the list of all resource strings
            ResourceSet resources = resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            var localizedStrings = new List<KeyValuePair<string, string>>();

            // The list is filled and returned while the culture switch is active; the switch is
            // disposed on leaving the block.
            using (var _ = SafeThreadCultureSwitch.PushCulture(culture))
            {
                foreach (System.Collections.DictionaryEntry entry in resources)
                {
                    if (entry.Value is string)
                    {
                        var keyValue = entry.Key as string;
                        // Based on the requested culture, fetch appropriate localized string
                        var resourceStringInRequiredCulture = resourceManager.GetString(keyValue, culture);
                        var localizedValue = new KeyValuePair<string, string>(keyValue, resourceStringInRequiredCulture);
                        localizedStrings.Add(localizedValue);
                    }
                }

                return localizedStrings;
            }
        }

        internal virtual void RedirectRelative(string path)
        {
            Uri originalUri = OperationContext.Current.Channel.LocalAddress.Uri;
            Logger.Debug("Request URI: {0}", originalUri);
            var originalUriString = originalUri.ToString();
            if (!originalUriString.EndsWith("/"))
            {
                originalUriString += "/";
            }

            Logger.Debug("Request URI String: {0}", originalUriString);
            var newUri = new UriBuilder(originalUriString);
            Uri incomingUri = OperationContext.Current.IncomingMessageHeaders.To;
            Logger.Debug("Incoming Message: {0}", incomingUri);
            // The host comes from the incoming To header, so Location uses the name the client
            // addressed; scheme, port and path stay those of the local address.
            newUri.Host = incomingUri.Host;
            var redirectUri = new Uri(newUri.Uri, path);
            Logger.Debug(redirectUri.ToString());

            WebOperationContext.Current.OutgoingResponse.Location = redirectUri.ToString();
            WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Found;
        }
    }
}
