namespace Agility.Common.Validation
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// This class provides validation of email addresses.
    /// </summary>
    public static class EmailValidator
    {
        #region CLASS FIELDS

        /// <summary>
        /// Pattern for a plain email address.
        /// </summary>
        private const string PlainAddressPattern = "^(([^<>()[\\]\\\\.,;:\\s@\\\"]+(\\.[^<>()[\\]\\\\.,;:\\s@\\\"]+)*)|(\\\".+\\\"))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,}))$";

        /// <summary>
        /// Pattern for an email address preceded by a display name and enclosed in angle brackets.
        /// </summary>
        private const string NamedAddressPattern = "^[a-zA-Z0-9@\\\"+ @\\\"]{1,}\\<(([^<>()[\\]\\\\.,;:\\s@\\\"]+(\\.[^<>()[\\]\\\\.,;:\\s@\\\"]+)*)|(\\\".+\\\"))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,}))\\>$";

        #endregion CLASS FIELDS

        #region UTILITY METHODS

        /// <summary>
        /// Validates the given email address.
        /// </summary>
        /// <param name="emailAddress">Email address to be validated.</param>
        /// <returns>true if the email address is valid; otherwise false.</returns>
        public static bool Validate(string emailAddress)
        {
            // A new Regex is built from the pattern on every call; the pattern is not compiled or
            // cached here.
            var emailRegex = new Regex(PlainAddressPattern);
            // The plain form is tried first; only when it fails is the named form tried, so the
            // result is true if either pattern matches.
            if (!emailRegex.IsMatch(emailAddress))
            {
                // Try the form with a display name followed by the address in angle brackets.
                emailRegex = new Regex(NamedAddressPattern);
            }

            // A null address makes IsMatch throw ArgumentNullException;
            // ArgumentValidator.ValidateEmail avoids this by skipping null and empty values.
            return emailRegex.IsMatch(emailAddress);
        }

        #endregion UTILITY METHODS
    }
}
