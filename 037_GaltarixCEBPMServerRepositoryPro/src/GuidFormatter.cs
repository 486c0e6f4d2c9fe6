namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    using System;
    using System.Globalization;

    internal static class GuidFormatter
    {
        /// <summary>
        /// Special GUID format:  No dashes, All upper case
        /// </summary>
        /// <param name="guid">The <see cref="Guid"/> to serialise.</param>
        /// <returns>Guid in uppercase "N" format to use in configuration files.</returns>
        public static string FormatGuidToKTA(this Guid guid)
        {
            // Invariant culture keeps the uppercase result independent of the server's culture,
            // e.g. "0f8fad5b-d9cb-469f-a165-70867728950e" becomes
            // "0F8FAD5BD9CB469FA16570867728950E".
            return guid.ToString("N").ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses the specified <paramref name="guid" /> and returns as <see cref="Guid.ToString(string)">N-formatted</see> string.
        /// </summary>
        /// <param name="guid">The <see cref="Guid"/> as a string.</param>
        /// <returns>Guid in uppercase "N" format to use in Project configuration files.</returns>
        /// <exception cref="InvalidProjectXmlException">The string is an invalid guid or cannot be parsed.</exception>
        /// <seealso cref="System.Guid.TryParse(string, out Guid)"/>
        public static string FormatGuidToKTA(string guid)
        {
            Guid id;
            if (Guid.TryParse(guid, out id))
            {
                return FormatGuidToKTA(id);
            }

            // Unlike the Guid overload on this name, bad input ends as InvalidProjectXmlException
            // rather than FormatException, and the exception logs itself on construction.
            throw new InvalidProjectXmlException("An invalid guid cannot be used.");
        }
    }
}
