using System;
using System.Linq;

namespace Galtarix.DORDALIX.MFP.Server.Common.DataModel
{
    /// <summary>Helpers of the MFP clients.</summary>
    public static class MFPUtils
    {
        /// <summary>
        /// The addresses of a list of lookup entries: "Name&lt;a@b&gt;,Other&lt;c@d&gt;" gives "a@b,c@d";
        /// an entry without angle brackets is kept as it is.
        /// </summary>
        public static string ParseEmailAndFaxString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            var addresses = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(item =>
            {
                int start = item.IndexOf('<');
                int end = item.IndexOf('>', start + 1);
                return start >= 0 && end > start ? item.Substring(start + 1, end - start - 1) : item;
            });
            return string.Join(",", addresses);
        }
    }

    /// <summary>Error codes of the scan job service responses.</summary>
    public static class ResponseErrorCode
    {
        public const int ErrorNone = 0;
    }
}
