using System.Text.RegularExpressions;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Scrubs HTML written by users (e-mail bodies and the like) of what can run script: script
    /// and embedded elements, event handler attributes and javascript: addresses.
    /// </summary>
    public static class HtmlSanitizer
    {
        private static readonly Regex ActiveElements = new Regex(@"<\s*(script|iframe|object|embed|applet|meta|base|form)\b[^>]*>.*?<\s*/\s*\1\s*>|<\s*(script|iframe|object|embed|applet|meta|base|form)\b[^>]*/?>", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);

        private static readonly Regex EventAttributes = new Regex(@"\s+on[a-z]+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex ScriptAddresses = new Regex(@"(href|src|action)\s*=\s*([""']?)\s*(javascript|vbscript|data)\s*:[^""'>\s]*\2", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Returns the HTML without script elements, event handlers and script addresses; the
        /// rest of the markup is kept as it is.
        /// </summary>
        public static string SanitizeHtml(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            string sanitized = ActiveElements.Replace(html, string.Empty);
            sanitized = EventAttributes.Replace(sanitized, string.Empty);
            return ScriptAddresses.Replace(sanitized, "$1=$2#$2");
        }
    }
}
