namespace Agility.Common.Validation
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// This class will provide methods to validate Arguments.
    /// </summary>
    public static class ArgumentValidator
    {
        #region UTILITY METHODS

        /// <summary>
        /// Validates the value to be not null.
        /// </summary>
        /// <param name="argumentName">Parameter name.</param>
        /// <param name="argumentValue">The argument value.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when the argumentValue is null.
        /// </exception>
        public static void ValidateForNotNull(string argumentName, [ValidatedNotNull]object argumentValue)
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Validates the given email address to see if it is valid.
        /// </summary>
        /// <param name="argumentName">argument name</param>
        /// <param name="emailAddress">Email address to be validated.</param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the argumentValue does not conform to the Regex pattern.
        /// </exception>
        public static void ValidateEmail(string argumentName, string emailAddress)
        {
            // Null and empty addresses pass without error, so a caller that requires an address
            // must also call ValidateStringForNotNullOrEmpty.
            if (!string.IsNullOrEmpty(emailAddress) && !EmailValidator.Validate(emailAddress))
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.EmailAddressInvalid), argumentName);
            }
        }

        /// <summary>
        /// Validates the string value to be not null or empty.
        /// </summary>
        /// <param name="argumentName">Parameter name.</param>
        /// <param name="argumentValue">The argument value.</param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the argumentValue is null or empty.
        /// </exception>
        public static void ValidateStringForNotNullOrEmpty(string argumentName, [ValidatedNotNull] string argumentValue)
        {
            // A null value raises ArgumentNullException rather than ArgumentException, so callers
            // can tell a missing argument from an empty one.
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            // Null was already rejected above, so this condition is only true for the empty
            // string.
            if (string.IsNullOrEmpty(argumentValue))
            {
                throw new ArgumentException(Strings.GetString(StringName.StringArgumentEmpty), argumentName);
            }
        }

        /// <summary>
        /// Validates the string value to be not null or empty or whitespace.
        /// </summary>
        /// <param name="argumentName">Parameter name.</param>
        /// <param name="argumentValue">The argument value.</param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the argumentValue is null or empty or whitespace.
        /// </exception>
        public static void ValidateStringForNotNullOrEmptyOrWhiteSpace(
            string argumentName,
            [ValidatedNotNull] string argumentValue)
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            // Trim removes all leading and trailing whitespace, so a value such as three spaces or
            // a tab is rejected the same way as an empty string.
            if (string.IsNullOrEmpty(argumentValue.Trim()))
            {
                throw new ArgumentException(Strings.GetString(StringName.StringArgumentEmpty), argumentName);
            }
        }

        /// <summary>
        /// Validates the list value to be not null or empty.
        /// </summary>
        /// <param name="argumentName">Parameter name.</param>
        /// <param name="argumentValue">The argument value.</param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the argumentValue is null or empty.
        /// </exception>
        public static void ValidateListForNotNullOrEmpty(string argumentName, [ValidatedNotNull] IEnumerable argumentValue)
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            // Check if the IEnumerator has a valid match
            if (!argumentValue.GetEnumerator().MoveNext())
            {
                throw new ArgumentException(Strings.GetString(StringName.ListArgumentEmpty), argumentName);
            }
        }

        /// <summary>
        /// Validates the given value to see if its a negative value.
        /// </summary>
        /// <param name="argumentName">argument name</param>
        /// <param name="argumentValue">Value to be validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown when the argumentValue is a negative value.
        /// </exception>
        public static void ValidateNumberForNegative(string argumentName, double argumentValue)
        {
            // Zero is accepted. NaN compares false with every number, so it also passes this
            // check.
            if (argumentValue < 0)
            {
                throw new ArgumentOutOfRangeException(argumentName);
            }
        }

        /// <summary>
        /// Validates the Priority value to check if its in valid range.
        /// </summary>
        /// <param name="argumentName">argument name</param>
        /// <param name="argumentValue">Value to be validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown when the Priority value is not in valid range.
        /// </exception>
        public static void ValidatePriority(string argumentName, short argumentValue)
        {
            // The accepted range is 1 to 10 inclusive, while ValidateJobPriority accepts 1 to 100;
            // the two are not interchangeable.
            if (argumentValue < 1 || argumentValue > 10)
            {
                throw new ArgumentOutOfRangeException(argumentName);
            }
        }

        /// <summary>
        /// Validates the Job Priority value to check if its in valid range.
        /// </summary>
        /// <param name="argumentName">argument name</param>
        /// <param name="argumentValue">Value to be validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown when the Priority value is not in valid range.
        /// </exception>
        public static void ValidateJobPriority(string argumentName, short argumentValue)
        {
            if (argumentValue < 1 || argumentValue > 100)
            {
                throw new ArgumentOutOfRangeException(argumentName);
            }
        }

        /// <summary>
        /// Validates the given value to see if its a valid percentage.
        /// </summary>
        /// <param name="argumentName">argument name</param>
        /// <param name="argumentValue">Value to be validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown when the argumentValue is not a valid percentage.
        /// </exception>
        public static void ValidatePercentage(string argumentName, double argumentValue)
        {
            // A percentage here is a fraction from 0 to 1 inclusive, so 50 percent must be passed
            // as 0.5; a value of 50 is rejected.
            if (argumentValue < 0 || argumentValue > 1)
            {
                throw new ArgumentOutOfRangeException(argumentName);
            }
        }

        /// <summary>
        /// Validates the DateTime to see if its between the min and max of System.Data.DataSet values.
        /// </summary>
        /// <param name="argumentName">Parameter name.</param>
        /// <param name="argumentValue">Argument value.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown when the argumentValue is not a valid DateTime.
        /// </exception>
        public static void ValidateDateTime(string argumentName, DateTime argumentValue)
        {
            // The bounds are inclusive; a value of 1 January 1753 at midnight passes, and any
            // earlier instant is rejected.
            var minDate = new DateTime(1753, 01, 01);
            // The upper bound ends at 997 milliseconds, so 23:59:59.998 on the last day of year
            // 9999 is rejected even though DateTime can hold it. Kind is not compared, so Utc and
            // Local values are checked against the same bounds.
            var maxDate = new DateTime(9999, 12, 31, 23, 59, 59, 997, DateTimeKind.Unspecified);
            if (argumentValue < minDate || argumentValue > maxDate)
            {
                throw new ArgumentOutOfRangeException(argumentName);
            }
        }

        /// <summary>
        /// Validates the count to see if its a valid count.
        /// </summary>
        /// <param name="argumentName">Parameter name.</param>
        /// <param name="argumentValue">Argument value.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown when the argumentValue is not a valid count.
        /// </exception>
        public static void ValidateCountGreaterThanZero(string argumentName, int argumentValue)
        {
            // Zero and every negative count are rejected; 1 is the smallest accepted value.
            if (argumentValue < 1)
            {
                throw new ArgumentOutOfRangeException(argumentName);
            }
        }

        /// <summary>
        /// Validates the possible values.
        /// </summary>
        /// <typeparam name="T">Type of argument value</typeparam>
        /// <param name="argumentName">Argument name.</param>
        /// <param name="argumentValue">Argument value.</param>
        /// <param name="possibleValues">Possible values.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when the possible values does not contain the argument value.
        /// </exception>
        public static void ValidateAgainstPossibleValues<T>(string argumentName, T argumentValue, params T[] possibleValues)
        {
            // Contains uses the default equality comparer for T, so strings are compared
            // case-sensitively. A null possibleValues array is not checked here.
            if (!possibleValues.Contains(argumentValue))
            {
                throw new ArgumentOutOfRangeException(argumentName);
            }
        }

        /// <summary>
        /// Validates the value to be of given type
        /// </summary>
        /// <remarks>BaseTypeToCheckAgainst can also be an interface type.</remarks>
        /// <param name="argumentName">Parameter name.</param>
        /// <param name="argumentValue">The argument value.</param>
        /// <param name="baseTypeToCheckAgainst">Type against which to validate the argument value</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the argumentValue is not of the given type.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2",
            Justification = "needed, type should be passed")]
        public static void ValidateForBaseType(string argumentName, object argumentValue, Type baseTypeToCheckAgainst)
        {
            // A null value passes without error; only a non-null value of the wrong type is
            // rejected. Because IsInstanceOfType is used, derived types and implemented interfaces
            // are accepted.
            if (argumentValue != null && !baseTypeToCheckAgainst.IsInstanceOfType(argumentValue))
            {
                throw new ArgumentException(Strings.GetString(StringName.InvalidArgumentType), argumentName);
            }
        }

        /// <summary>
        /// The validate string length.
        /// </summary>
        /// <param name="argumentName">
        /// The attribute name.
        /// </param>
        /// <param name="argumentValue">
        /// The attribute value.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <exception cref="UserException">
        /// Length exceeded
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
          Justification = "We need it as a string")]
        public static void ValidateStringLength(string argumentName, string argumentValue, int length)
        {
            // Null, empty and whitespace-only values are rejected before the length is read, so
            // Length below is never read on null.
            ValidateStringForNotNullOrEmptyOrWhiteSpace(argumentName, argumentValue);
            // Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
            // counts as two. A value whose length equals the limit is accepted.
            if (argumentValue.Length > length)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.LengthShouldNotExceed, null, argumentName, length);
            }
        }

        /// <summary>
        /// Validates that the URL is valid.
        /// </summary>
        /// <param name="url">The URL to be validated</param>
        /// <exception cref="UserException">
        /// Thrown when the URL format is invalid.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#",
          Justification = "We need it as a string")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public static void ValidateUrl(string url)
        {
            // Null or empty passes without error, so the URL is optional for callers of this
            // method.
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    // The Uri constructor throws UriFormatException for relative or malformed
                    // strings; that exception is turned into an InvalidUrl user exception below.
                    var serviceUri = new Uri(url);
                    // Only http and https are allowed, so a well-formed ftp or file URL is
                    // reported as an invalid scheme rather than an invalid URL.
                    if (serviceUri != null && serviceUri.Scheme != Uri.UriSchemeHttp
                        && serviceUri.Scheme != Uri.UriSchemeHttps)
                    {
                        // This user exception is raised inside the try block, but only
                        // UriFormatException is caught below, so it reaches the caller unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidUrlScheme, null);
                    }
                }
                catch (UriFormatException)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidUrl, null);
                }
            }
        }

        /// <summary>
        /// Validates the TCP Service Address.
        /// </summary>
        /// <param name="tcpServiceAddress">
        /// TCP Service Address
        /// </param>
        /// <exception cref="UserException">
        /// Thrown when the TCP service address is missing or invalid.
        /// </exception>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public static void ValidateTcpAddress(string tcpServiceAddress)
        {
            if (string.IsNullOrEmpty(tcpServiceAddress)
                || !tcpServiceAddress.StartsWith("net.tcp://", StringComparison.Ordinal))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidTcpServiceAddress, null);
            }
        }

        /// <summary>
        /// Validates the given document or folder id to check if it is a valid Guid or long.
        /// </summary>
        /// <param name="argumentName">Argument name.</param>
        /// <param name="argumentValue">Argument value.</param>
        /// <exception cref="UserException">
        /// Thrown when the id is neither a valid Guid nor a valid long.
        /// </exception>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public static void ValidateDocOrFolderIdFormat(string argumentName, string argumentValue)
        {
            // This rejects null with ArgumentNullException and empty with ArgumentException before
            // either parse is attempted.
            ValidateStringForNotNullOrEmpty(argumentName, argumentValue);

            Guid docIdGuid;
            long docIdLong;
            // The value is valid if it parses as either a Guid or a long; for example "42" and a
            // hyphenated Guid both pass, but "4.2" fails both parses.
            if (!Guid.TryParse(argumentValue, out docIdGuid) && !long.TryParse(argumentValue, out docIdLong))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDocOrFolderIdFormat, null, argumentName);
            }
        }

        #endregion UTILITY METHODS
    }
}
