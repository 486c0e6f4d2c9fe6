using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    /// <summary>
    /// Joins the key-value predictions kept per page into one document value for the extraction
    /// engine, and splits such a value back into its pages.
    /// </summary>
    internal static class KvpExtensions
    {
        private const string PagesElementName = "pages";
        private const string PageElementName = "page";
        private const string IndexAttributeName = "index";

        /// <summary>
        /// Joins the per-page values (keyed by page index); empty when no page has one.
        /// </summary>
        public static string ToDocumentXml(IDictionary<int, string> pages)
        {
            if (pages == null || pages.Count == 0)
            {
                return string.Empty;
            }

            return new XElement(
                PagesElementName,
                pages.OrderBy(p => p.Key).Select(p => new XElement(PageElementName, new XAttribute(IndexAttributeName, p.Key), p.Value)))
                .ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Splits a value made by <see cref="ToDocumentXml"/> into its pages, keyed by page index.
        /// </summary>
        public static IEnumerable<KeyValuePair<int, string>> ToPageXml(string documentXml)
        {
            if (string.IsNullOrEmpty(documentXml))
            {
                return Enumerable.Empty<KeyValuePair<int, string>>();
            }

            return XElement.Parse(documentXml)
                .Elements(PageElementName)
                .Select(page => new KeyValuePair<int, string>(int.Parse((string)page.Attribute(IndexAttributeName), CultureInfo.InvariantCulture), page.Value))
                .ToList();
        }
    }
}
