using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;

namespace DalsaTix.Integration.Common.Utilities
{
    /// <summary>
    /// A helper to provide locale specific formats and the culture of the current request.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "Localisation",
        Justification = "Valid Data")]
    public static class LocalisationHelper
    {
        private const string HeaderKey = "culture";

        /// <summary>
        /// To get the long date format for a locale.
        /// </summary>
        /// <param name="locale">locale for which long date format is needed</param>
        /// <returns>long date format</returns>
        public static string GetLongDateFormat(string locale)
        {
            // The first of all 'D' patterns is used; new CultureInfo throws for an unknown or null
            // locale.
            return new CultureInfo(locale).DateTimeFormat.GetAllDateTimePatterns('D')[0];
        }

        /// <summary>
        /// To get the short date format for a locale.
        /// </summary>
        /// <param name="locale">locale for which short date format is needed</param>
        /// <returns>short date format</returns>
        public static string GetShortDateFormat(string locale)
        {
            return new CultureInfo(locale).DateTimeFormat.GetAllDateTimePatterns('d')[0];
        }

        /// <summary>
        /// To get the short datetime format for a locale.
        /// </summary>
        /// <param name="locale">locale for which short datetime format is needed</param>
        /// <returns>short datetime format</returns>
        public static string GetShortDateTimeFormat(string locale)
        {
            return new CultureInfo(locale).DateTimeFormat.GetAllDateTimePatterns('G')[0];
        }

        /// <summary>
        /// To get the time format for a locale.
        /// </summary>
        /// <param name="locale">locale for which time format is needed</param>
        /// <returns>time format</returns>
        public static string GetTimeFormat(string locale)
        {
            return new CultureInfo(locale).DateTimeFormat.GetAllDateTimePatterns('T')[0];
        }

        /// <summary>
        /// To get the time format without seconds part, for a locale.
        /// </summary>
        /// <param name="locale">locale for which time format is needed</param>
        /// <returns>time format without seconds part</returns>
        public static string GetTimeFormatWithoutSeconds(string locale)
        {
            return new CultureInfo(locale).DateTimeFormat.ShortTimePattern;
        }

        /// <summary>
        /// Gets the culture from the request header details.
        /// </summary>
        /// <returns>CultureInfo</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static CultureInfo GetCurrentCulture()
        {
            string locale = string.Empty;
            // Lookup order is the SOAP header "culture", then the HTTP header "culture", then
            // Accept-Language, then the thread culture.
            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null)
            {
                // The header is matched by name with an empty namespace, so a namespaced culture
                // header is not found.
                int index = OperationContext.Current.IncomingMessageHeaders.FindHeader(HeaderKey, string.Empty);

                if (index > -1)
                {
                    locale = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(index);
                }
            }

            if (string.IsNullOrEmpty(locale) && WebOperationContext.Current != null && WebOperationContext.Current.IncomingRequest != null)
            {
                try
                {
                    if (WebOperationContext.Current.IncomingRequest.Headers[HeaderKey] != null)
                    {
                        locale = WebOperationContext.Current.IncomingRequest.Headers[HeaderKey];
                    }
                    else if (WebOperationContext.Current.IncomingRequest.Headers["Accept-Language"] != null)
                    {
                        // parse the incoming variable to HttpContext Header field to check for the cultures.
                        string[] headerLocaleCultures = WebOperationContext.Current.IncomingRequest.Headers["Accept-Language"].Split(new char[] { ',' });

                        // Entries are tried in header order and quality values are not ranked; the
                        // first entry that parses wins.
                        for (int loop = 0; loop < headerLocaleCultures.Length; loop++)
                        {
                            try
                            {
                                // process the quality parameter and if exists cut off the same accordingly
                                if (headerLocaleCultures[loop].Contains(";"))
                                {
                                    // Example: " fr-CH;q=0.9" becomes " fr-CH"; its leading space
                                    // is trimmed below.
                                    locale = headerLocaleCultures[loop].Split(new char[] { ';' })[0];
                                }
                                else
                                {
                                    locale = headerLocaleCultures[loop];
                                }

                                // Unknown culture names throw ArgumentException, which moves the
                                // loop on to the next entry.
                                return new CultureInfo(locale.Trim());
                            }
                            catch (ArgumentException)
                            {
                            }
                        }

                        // When no entry parses, this reset makes the method fall back to the
                        // thread culture.
                        locale = string.Empty;
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }

            // A literal "null" string sent by clients is treated as no culture.
            if (string.IsNullOrEmpty(locale) || string.Compare(locale, "null", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Thread.CurrentThread.CurrentCulture;
            }

            // An invalid name taken from a culture header is not caught here and throws.
            return new CultureInfo(locale);
        }

        /// <summary>
        /// Builds resx data (a root element holding one data/value element a string) from the
        /// id/text pairs of the table; entries are written in key order.
        /// </summary>
        public static string GenerateLocalisedStrings(System.Collections.Hashtable localisedStrings)
        {
            var root = new System.Xml.Linq.XElement("root");
            if (localisedStrings != null)
            {
                var keys = new System.Collections.Generic.List<string>();
                foreach (object key in localisedStrings.Keys)
                {
                    keys.Add(Convert.ToString(key, CultureInfo.InvariantCulture));
                }

                keys.Sort(StringComparer.Ordinal);
                foreach (string key in keys)
                {
                    root.Add(new System.Xml.Linq.XElement(
                        "data",
                        new System.Xml.Linq.XAttribute("name", key),
                        new System.Xml.Linq.XAttribute(System.Xml.Linq.XNamespace.Xml + "space", "preserve"),
                        new System.Xml.Linq.XElement("value", Convert.ToString(localisedStrings[key], CultureInfo.InvariantCulture))));
                }
            }

            return root.ToString();
        }

        /// <summary>
        /// Reads the id/text pairs back from resx data written by GenerateLocalisedStrings (or a
        /// resx file); an empty string gives an empty table.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localized", Justification = "Valid Data")]
        public static System.Collections.Hashtable PopulateLocalizedStrings(string xml)
        {
            var localisedStrings = new System.Collections.Hashtable();
            if (string.IsNullOrEmpty(xml))
            {
                return localisedStrings;
            }

            foreach (var data in System.Xml.Linq.XElement.Parse(xml).Elements("data"))
            {
                var name = (string)data.Attribute("name");
                if (!string.IsNullOrEmpty(name))
                {
                    localisedStrings[name] = (string)data.Element("value") ?? string.Empty;
                }
            }

            return localisedStrings;
        }

    }
}
