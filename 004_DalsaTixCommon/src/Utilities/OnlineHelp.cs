using System;
using System.Globalization;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Builds the parts of the online help addresses.
    /// </summary>
    public static class OnlineHelp
    {
        /// <summary>
        /// The product version as the help site's paths name it: major.minor, without build or
        /// revision (for example "7.12" for 7.12.0.15). A version that does not parse is returned
        /// trimmed, as given.
        /// </summary>
        public static string GetProductVersionForURL(string productVersion)
        {
            if (string.IsNullOrWhiteSpace(productVersion))
            {
                return string.Empty;
            }

            Version version;
            if (Version.TryParse(productVersion.Trim(), out version))
            {
                return version.Major.ToString(CultureInfo.InvariantCulture) + "." + version.Minor.ToString(CultureInfo.InvariantCulture);
            }

            return productVersion.Trim();
        }
    }
}
