using System;
using System.Globalization;
using System.Text;

namespace DalsaTix.Integration.Common
{
    public static class DocumentationStrings
    {
        /// <summary>
        /// Gets the localized string associated with the specified <see cref="string"/>.
        /// </summary>
        /// <param name="name"><see cref="Enum"/> representing the key in the <see cref="Resources.Documentation.DocumentationResources"/>.</param>
        /// <returns>The localized string associated with the specified <see cref="string"/>.</returns>
        public static string GetString(DocumentationString name)
        {
            // ResourceManager.GetString returns null when the enum name has no matching resource
            // key.
            return Resources.Documentation.DocumentationResources.ResourceManager.GetString(name.ToString()); 
        }

        /// <summary>
        /// Gets the localized string associated with the specified <see cref="string"/>.
        /// </summary>
        /// <param name="name"><see cref="string"/> representing the key in the <see cref="Resources.Documentation.DocumentationResources"/>.</param>
        /// <returns>The localized string associated with the specified <see cref="string"/>.</returns>
        public static string GetString(string name)
        {
            // Looks up using the current UI culture; a missing key yields null rather than an
            // exception.
            return Resources.Documentation.DocumentationResources.ResourceManager.GetString(name);
        }

        /// <summary>
        /// Gets a formatted localized string associated with the specified <see cref="string"/>.
        /// </summary>
        /// <param name="name"><see cref="string"/> representing the key in the <see cref="Resources.Documentation.DocumentationResources"/>.</param>
        /// <param name="customParameters">Array of parameters to be formatted into the localized string.</param>
        /// <returns>A formatted localized string associated with the specified <see cref="string"/>.</returns>
        public static string GetString(string name, params object[] customParameters)
        {
            // A missing key leaves this null, and string.Format then throws ArgumentNullException.
            string localizedString = Resources.Documentation.DocumentationResources.ResourceManager.GetString(name);

            // Invariant culture keeps number and date placeholders from following the server's
            // locale, while the text itself is still localized.
            localizedString = string.Format(CultureInfo.InvariantCulture, localizedString, customParameters);

            return localizedString;
        }

        /// <summary>
        /// Gets a formatted localized string associated with the specified <see cref="string"/>.
        /// </summary>
        /// <param name="name"><see cref="Enum"/> representing the key in the <see cref="Resources.Documentation.DocumentationResources"/>.</param>
        /// <param name="customParameters">Array of parameters to be formatted into the localized string.</param>
        /// <returns>A formatted localized string associated with the specified <see cref="string"/>.</returns>
        public static string GetString(DocumentationString name, params object[] customParameters)
        {
            // The enum member name is the resource key, so renaming a member breaks the lookup.
            return GetString(name.ToString(), customParameters);
        }
    }
}
