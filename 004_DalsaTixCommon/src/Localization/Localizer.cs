/*
 * Sets the current thread's culture and UI culture from a client's ordered list of language tags.
 * Each entry point walks its list in order, cuts off any weight after a semicolon, and builds a
 * CultureInfo from the rest. The first tag that builds becomes both CurrentCulture and
 * CurrentUICulture, and the loop stops there. Tags that throw CultureNotFoundException are logged
 * and skipped; if none succeeds, a default-language message is logged and the thread cultures are
 * not assigned. The tags come from the HttpContext user languages, a comma-separated string, or
 * the WCF Accept-Language header, and the web-operation entry point falls back to the HttpContext
 * path when there is no WCF context.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Web;
using System.Threading;
using System.Web;

using DalsaTix.Common.Logging;

namespace DalsaTix.Common.Localization
{
	public static class Localizer
	{
        #region Methods
        /// <summary>
        /// Localizes this instance.
        /// </summary>
        public static void Localize()
        {
            // Guarantee that languages were specified
            if (HttpContext.Current.Request.UserLanguages != null)
            {
                // Set only after both thread cultures are assigned, so it marks a real success.
                // The check after the try block uses it to stop at the first usable tag.
                var match = false;

                // Loop through all specified languages, and set the first one
                // that we really support.
                for (var i = 0; i < HttpContext.Current.Request.UserLanguages.Length; i++)
                {
                    // Only CultureNotFoundException is caught here, so any other exception from
                    // building the culture leaves this method.
                    try
                    {
                        // For example, "en-US;q=0.8" splits to "en-US", and the q weight is
                        // dropped. The list is tried in the order given, not by weight.
                        if (HttpContext.Current.Request.UserLanguages[i].Contains(';'))
                        {
                            Thread.CurrentThread.CurrentCulture = new CultureInfo(HttpContext.Current.Request
                                .UserLanguages[i].Split(';')[0]);
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(HttpContext.Current.Request
                                .UserLanguages[i].Split(';')[0]);
                        }
                        else
                        {
						    Thread.CurrentThread.CurrentCulture = new CultureInfo(HttpContext.Current.Request.UserLanguages[i]);
						    Thread.CurrentThread.CurrentUICulture = new CultureInfo(HttpContext.Current.Request.UserLanguages[i]);
                        }
						match = true;
                        Logger.Log(LogMessage.LanguageInstalledMessage, LogCategory.Information, HttpContext.Current.Request.UserLanguages[i]);
                    }
					catch (CultureNotFoundException)
					{
                        Logger.Log(LogMessage.LanguageFallbackMessage, LogCategory.Information, HttpContext.Current.Request.UserLanguages[i]);
                    }

                    if (match)
                        break;
				}

				// Reached when every tag failed or the list was empty. The thread keeps whatever
				// cultures it had before the call.
				if (!match)
				{
                    Logger.Log(LogMessage.DefaultServerLanguageMessage, LogCategory.Information);
                }
            }
        }

        /// <summary>
        /// Localizes the specified locale.
        /// </summary>
        /// <param name="locale">The locale.</param>
        public static void Localize(string locale)
        {
            // A null or empty locale does nothing, and no log message is written.
            if (!string.IsNullOrEmpty(locale))
            {
                // "en-US;q=0.8, fr" becomes the two entries "en-US;q=0.8" and "fr". Trim removes
                // the space that follows each comma.
                var languages = locale.Split(',').Select(l => l.Trim()).ToArray();
                if (languages != null)
                {
                    var match = false;

                    // Loop through all specified languages, and set the first one
                    // that we really support.
                    for (var i = 0; i < languages.Length; i++)
                    {
                        try
                        {
                            if (languages[i].Contains(';'))
                            {
                                Thread.CurrentThread.CurrentCulture =
                                    new CultureInfo(languages[i].Split(';')[0]);
                                Thread.CurrentThread.CurrentUICulture =
                                    new CultureInfo(languages[i].Split(';')[0]);
                            }
                            else
                            {
                                Thread.CurrentThread.CurrentCulture = new CultureInfo(languages[i]);
                                Thread.CurrentThread.CurrentUICulture = new CultureInfo(languages[i]);
                            }
                            // Both assignments above used the same tag, so reaching this line
                            // means the thread cultures now agree.
                            match = true;
                            Logger.Log(LogMessage.LanguageInstalledMessage, LogCategory.Information, languages[i]);
                        }
                        catch (CultureNotFoundException)
                        {
                            Logger.Log(LogMessage.LanguageFallbackMessage, LogCategory.Information, languages[i]);
                        }

                        if (match)
                            break;
                    }

                    // The thread cultures are not assigned, and only the default-language message
                    // is logged.
                    if (!match)
                    {
                        Logger.Log(LogMessage.DefaultServerLanguageMessage, LogCategory.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Localizes the web operation context.
        /// </summary>
        public static void LocalizeWebOperationContext()
        {
            // Stays null when the WCF request has no Accept-Language header. In that case the
            // check further down skips all work.
            string[] languages = null;

            if (WebOperationContext.Current != null)
            {
                if (WebOperationContext.Current.IncomingRequest.Headers["Accept-Language"] != null)
                {
                    languages = WebOperationContext.Current.IncomingRequest.Headers["Accept-Language"].Split(',').Select(l => l.Trim()).ToArray();
                }
            }
            else 
            {
                //When the request comes through web. for example, call from portal. there is no need to explicitly handle localization
                if (HttpContext.Current != null && HttpContext.Current.Request!=null)
                {
                    // The HTTP path reads the request's user languages instead of a header. It
                    // does not trim the entries.
                    Localize();
                }
                // Returns whether or not an HTTP request exists, so the WCF loop below runs only
                // when a WebOperationContext is present.
                return;
            }
            if (null != languages)
            {
                bool match = false;

                // Loop through all specified languages, and set the first one
                // that we really support.
                for (int i = 0; i < languages.Length; i++)
                {
                    try
                    {
                        // Entries are trimmed after the split on commas, so a token like " en"
                        // goes to CultureInfo without its leading space.
                        if (languages[i].Contains(';'))
                        {
                            Thread.CurrentThread.CurrentCulture = new CultureInfo(languages[i].Split(';')[0]);
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(languages[i].Split(';')[0]);
                        }
                        else
                        {
                            Thread.CurrentThread.CurrentCulture = new CultureInfo(languages[i]);
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(languages[i]);
                        }
                        // This loop follows the same first-success rule as the other two entry
                        // points.
                        match = true;
                        Logger.Log(LogMessage.LanguageInstalledMessage, LogCategory.Information, languages[i]);
                    }
                    catch (CultureNotFoundException)
                    {
                        Logger.Log(LogMessage.LanguageFallbackMessage, LogCategory.Information, languages[i]);
                    }

                    if (match)
                        break;
                }

                // No tag in the header matched a known culture, so nothing was assigned.
                if (!match)
                {
                    Logger.Log(LogMessage.DefaultServerLanguageMessage, LogCategory.Information);
                }
            }
        }

        /// <summary>
        /// Shoulds the localize.
        /// </summary>
        /// <returns></returns>
        public static bool ShouldLocalize()
        {
            // True whenever an HTTP context exists, even if the request sends no languages.
            return HttpContext.Current != null;
        }

        #endregion
	}
}
